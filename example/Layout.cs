/*
 * Builds the game's scene in code. Each helper makes a GameObject and adds an Image, Text or
 * AudioSource as needed, and Build and its two sub-builders fill in the game scripts' public
 * fields so they point at one another and at GameManager. Some objects are shared among many
 * scripts: every food item gets the same belt, tag and price arrays, and every customer gets the
 * same face pictures. Most panels and pieces start inactive. Everything must exist before
 * Engine.Load wakes the objects in the order they were made, and only then does Engine.Step run
 * the first frame.
 */
using System.Linq;
using System.Reflection;
using HighSchoolCashier;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Lays out in code the objects the game's scripts reference, as the engine's scene would, then
    /// loads them and runs the first frame. Art is a blank placeholder: a sprite with a name. The drop zones in Items and
    /// Currency are in world units: the shelf lies at y 30, the belt at y 24 (the counter zone), the
    /// register at (-1, 26) and the wallet at (5, 26.5).
    /// </summary>
    public static class Layout
    {
        /// <summary>
        /// Sizes of the laid-out arrays. GameManager.OpenChapter indexes the level arrays up to
        /// PlayerStats.levelCount, so that count must not exceed Levels. PlayLevel takes
        /// PlayerStats.customerCount customers from the Queue of seven, so any larger count is cut
        /// to seven.
        /// </summary>
        public const int Levels = 5, Slots = 6, Foods = 12, OrderSize = 3, Queue = 7;
        /// <summary>
        /// Register denominations, one Currency each, named from the value: below 1 it is "Coin"
        /// plus the rounded cents, otherwise "Bill" plus the value. For example, 0.1f * 100 is not
        /// exactly 10 in float, but Math.Round gives 10, so the name is Coin10; 5 gives Bill5.
        /// </summary>
        static readonly float[] coins = { 0.01f, 0.05f, 0.1f, 0.25f, 0.5f, 1, 5, 10, 20 };
        /// <summary>
        /// Wallet notes, each named "Note" plus the value, as in Note20.
        /// </summary>
        static readonly float[] notes = { 1, 5, 10, 20, 50 };

        /// <summary>
        /// The order matters: the instructions panel must be assigned before BuildLevel runs,
        /// because BuildLevel writes its gameplay labels.
        /// </summary>
        public static void Build()
        {
            SoundManager sound = Make("SoundManager").AddComponent<SoundManager>();
            sound.music = Source("MusicSource", sound);
            sound.music.loop = true;
            sound.sound = Source("SoundSource", sound);
            sound.soundTwo = Source("SoundTwoSource", sound);
            sound.voiceOver = Source("VoiceOverSource", sound);
            sound.ambience = Source("AmbienceSource", sound);
            // Every AudioClip field of SoundManager gets a clip named after the field, so
            // Commands.Look reports a playing clip by that field name.
            foreach (FieldInfo field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
                field.SetValue(sound, new AudioClip(field.Name));

            GameManager manager = Make("GameManager").AddComponent<GameManager>();

            MainMenu menu = Make("MainMenu").AddComponent<MainMenu>();
            menu.start = Picture("StartButton", menu.gameObject).gameObject.AddComponent<Button>();
            // The settings button sits at (-8, 5), the same point as the SettingSpot made below.
            menu.settings = Picture("SettingsButton", menu.gameObject, -8, 5).gameObject.AddComponent<Button>();
            menu.shop = Picture("ShopButton", menu.gameObject).gameObject.AddComponent<Button>();
            menu.exitdialogue = Picture("ExitDialogue", menu.gameObject).gameObject;
            menu.exitdialogue.SetActive(false);

            ButtonMovement buttons = Make("ButtonMovement", menu.gameObject).AddComponent<ButtonMovement>();
            // The spots form a column at x -8, with y at 5, 7, 9, 11 and 13; the privacy spot is
            // off to the side at (-6, 9).
            buttons.settingPosition = Make("SettingSpot", buttons.gameObject, -8, 5).transform;
            buttons.shopPosition = Make("ShopSpot", buttons.gameObject, -8, 7).transform;
            buttons.aboutPosition = Make("AboutSpot", buttons.gameObject, -8, 9).transform;
            buttons.musicPosition = Make("MusicSpot", buttons.gameObject, -8, 11).transform;
            buttons.soundPosition = Make("SoundSpot", buttons.gameObject, -8, 13).transform;
            buttons.privacyPolicyPosition = Make("PrivacySpot", buttons.gameObject, -6, 9).transform;
            // All five setting buttons start stacked at (-8, 5), the settings button's own point.
            buttons.shop = Picture("ShopSettingButton", buttons.gameObject, -8, 5).gameObject;
            buttons.about = Picture("AboutButton", buttons.gameObject, -8, 5).gameObject;
            buttons.privacyPolicy = Picture("PrivacyButton", buttons.gameObject, -8, 5).gameObject;
            buttons.privacyPolicy.SetActive(false);
            buttons.music = Picture("MusicButton", buttons.gameObject, -8, 5).gameObject;
            buttons.sound = Picture("SoundButton", buttons.gameObject, -8, 5).gameObject;
            // Each toggle has two pictures under its button: index 0 is the on picture and index 1
            // the off one. The four GameObject fields below refer to those same two images.
            sound.musicImage = new[] { Picture("MusicOn", buttons.music), Picture("MusicOff", buttons.music) };
            sound.soundImage = new[] { Picture("SoundOn", buttons.sound), Picture("SoundOff", buttons.sound) };
            sound.musicOnImage = sound.musicImage[0].gameObject;
            sound.musicOffImage = sound.musicImage[1].gameObject;
            sound.soundOnImage = sound.soundImage[0].gameObject;
            sound.soundOffImage = sound.soundImage[1].gameObject;

            Shop shop = Panel("Shop").AddComponent<Shop>();
            shop.robotTab = Picture("RobotTab", shop.gameObject).gameObject;
            shop.candyTab = Picture("CandyTab", shop.gameObject).gameObject;
            shop.trayTab = Picture("TrayTab", shop.gameObject).gameObject;
            shop.coinTab = Picture("CoinTab", shop.gameObject).gameObject;
            shop.removeAdTab = Picture("RemoveAdTab", shop.gameObject).gameObject;
            // Only RobotTab starts active; the other four tabs are hidden.
            foreach (GameObject tab in new[] { shop.candyTab, shop.trayTab, shop.coinTab, shop.removeAdTab }) tab.SetActive(false);
            shop.removeAdsButton = Picture("RemoveAdsButton", shop.gameObject).gameObject;
            shop.removeAdsButton.AddComponent<Button>();
            shop.removeAdsButton.AddComponent<Animator>();
            manager.shop = shop;

            ChapterSelection chapters = Panel("ChapterSelection").AddComponent<ChapterSelection>();
            chapters.animations = Make("ChapterAnimations", chapters.gameObject);
            chapters.smoke1 = Make("Smoke1", chapters.gameObject);
            chapters.smoke2 = Make("Smoke2", chapters.gameObject);
            // Only one chapter picture is made.
            chapters.chapterImages = new[] { Picture("Chapter1", chapters.gameObject) };
            manager.chapterSelection = chapters;

            LevelSelection levels = Panel("LevelSelection").AddComponent<LevelSelection>();
            levels.levelNumberText = new GameObject[Levels];
            levels.locks = new GameObject[Levels];
            levels.stars = new GameObject[Levels];
            // Level i + 1 gets a button named Level1 to Level5, with a number label, a lock and
            // stars beneath it. The arrays are indexed from 0, so index 0 is level 1, the index
            // GameManager.SelectLevel expects.
            for (int i = 0; i < Levels; i++)
            {
                GameObject button = Picture("Level" + (i + 1), levels.gameObject).gameObject;
                levels.levelNumberText[i] = Label("LevelNumber" + (i + 1), button).gameObject;
                levels.locks[i] = Picture("Lock" + (i + 1), button).gameObject;
                levels.stars[i] = Picture("Stars" + (i + 1), button).gameObject;
            }
            manager.levelSelection = levels;

            LevelInstructions instructions = Panel("LevelInstructions").AddComponent<LevelInstructions>();
            instructions.levelText = Label("LevelText", instructions.gameObject);
            instructions.targetText = Label("TargetText", instructions.gameObject);
            instructions.coins = Label("CoinsText", instructions.gameObject);
            instructions.trays = Label("TraysText", instructions.gameObject);
            instructions.robots = Label("RobotsText", instructions.gameObject);
            instructions.candy = Label("CandyText", instructions.gameObject);
            manager.levelInstructions = instructions;

            LevelComplete complete = Panel("LevelComplete").AddComponent<LevelComplete>();
            complete.scoreText = Label("ScoreText", complete.gameObject);
            complete.coins = Label("RewardText", complete.gameObject);
            // Three grey stars and three animated stars. The animated stars start hidden.
            complete.grayStars = Enumerable.Range(1, 3).Select(i => Picture("GrayStar" + i, complete.gameObject).gameObject).ToArray();
            complete.stars = Enumerable.Range(1, 3).Select(i => Picture("Star" + i, complete.gameObject).gameObject).ToArray();
            foreach (GameObject star in complete.stars)
            {
                star.AddComponent<Animator>();
                star.SetActive(false);
            }
            complete.particles = new GameObject[0];
            manager.levelComplete = complete;

            // These two panels are made with an Image, unlike the others. PauseMenu is referenced
            // by no field, but Commands.Click finds it by name even while it is inactive.
            manager.levelFailed = Panel("LevelFailed", true).AddComponent<LevelFailed>();
            Panel("PauseMenu", true).AddComponent<PauseMenu>();

            // The level is built last and assigned to the manager before Load, so
            // GameManager.Awake and Start already see it.
            manager.level = BuildLevel(manager);
            Engine.Load();
            Engine.Step();
        }

        static Level BuildLevel(GameManager manager)
        {
            // The level panel doubles as the HUD: all gameplay labels and pieces hang under it, so
            // they stay hidden until it is activated.
            Level level = Panel("Level").AddComponent<Level>();
            GameObject hud = level.gameObject;
            level.uiTargetText = Label("ServedText", hud).gameObject;
            // The gameplay counts of candy and robots are one label each, written by Level and by
            // the instructions' gameplay fields alike.
            level.coolCandyText = manager.levelInstructions.candyGamePlay = Label("CandyCount", hud);
            level.robotsText = manager.levelInstructions.robotsGamePlay = Label("RobotCount", hud);
            level.traysText = Label("TrayCount", hud);
            level.coinsText = Label("CoinCount", hud);
            level.candy = Picture("Candy", hud, -8, 22).gameObject;
            level.candyPos1 = Make("CandySpot1", hud, -8, 22);
            level.candyPos2 = Make("CandySpot2", hud, 0, 21);
            level.counterPosition = Make("CounterSpot", hud, 0, 20);

            GameObject counter = Make("Counter", hud);
            // The items reference sits under Counter, the parent that holds the shelf slots,
            // placeholders and foods.
            manager.itemsReferenceObject = Make("ItemsReference", counter);
            GameObject dragging = Make("CounterItems", hud);
            // Shelf slots run along y 30, with x = -6 + 2i: Slot1 is at -6 and Slot6 at 4.
            level.positions = Enumerable.Range(0, Slots).Select(i => Make("Slot" + (i + 1), counter, -6 + 2 * i, 30)).ToArray();
            level.inactiveItems = Enumerable.Range(0, Slots).Select(i => Picture("Placeholder" + (i + 1), counter).gameObject).ToArray();
            // Belt slots are at x 0, 1 and 2 on y 24. Their price tags sit one unit lower and
            // start hidden.
            GameObject[] belt = Enumerable.Range(0, OrderSize).Select(i => Make("BeltSlot" + (i + 1), hud, i, 24)).ToArray();
            GameObject[] beltTags = Enumerable.Range(0, OrderSize).Select(i => Picture("BeltTag" + (i + 1), hud, i, 23).gameObject).ToArray();
            GameObject[] beltPrices = beltTags.Select((tag, i) => Label("BeltPrice" + (i + 1), tag).gameObject).ToArray();
            foreach (GameObject tag in beltTags) tag.SetActive(false);
            level.food = new Items[Foods];
            // Twelve foods, Food1 to Food12, with itemNo running 0 to 11. All of them share the
            // same belt, tag and price arrays and the same CounterItems parent. Each starts
            // inactive with an Animator and a ParticleSystem.
            for (int i = 0; i < Foods; i++)
            {
                GameObject food = Picture("Food" + (i + 1), counter).gameObject;
                food.AddComponent<Animator>();
                food.AddComponent<ParticleSystem>();
                food.SetActive(false);
                Items item = level.food[i] = food.AddComponent<Items>();
                item.itemNo = i;
                item.priceTag = beltTags;
                item.priceText = beltPrices;
                item.conveyorBelt = belt;
                item.counterItems = dragging;
            }

            BuildRegister(level, dragging);

            // The eleven face pictures sit under an inactive holder, and one array of them is
            // shared by every customer.
            GameObject faces = Make("Faces", hud);
            faces.SetActive(false);
            Image[] expressions = Enumerable.Range(1, 11).Select(i => Picture("Face" + i, faces)).ToArray();
            GameObject exit = Make("ExitSpot", hud, 14, 20);
            manager.customers = new Customer[Queue];
            // Customer n waits at x = -10 - 2n, so customer 1 is at -12 and customer 7 at -24; the
            // queue stretches left, and every customer leaves toward the exit at (14, 20). Each
            // body starts inactive.
            for (int n = 1; n <= Queue; n++)
            {
                GameObject start = Make("StartSpot" + n, hud, -10 - 2 * n, 20);
                GameObject body = Picture("Customer" + n, hud, start.transform.position.x, 20).gameObject;
                body.AddComponent<Animator>();
                Customer customer = manager.customers[n - 1] = body.AddComponent<Customer>();
                customer.customerPosition = start;
                customer.exitPosition = exit;
                customer.expressions = expressions;
                customer.patience = Picture("Patience" + n, body, 0, 3);
                // An Image's fillAmount only shapes what it shows when its type is Filled.
                // Commands.Look also prints the fill while it is below 1.
                customer.patience.type = Image.Type.Filled;
                customer.speechDialogue = Picture("Speech" + n, body, 0, 5).gameObject;
                customer.orderText = Label("OrderText" + n, customer.speechDialogue);
                customer.orderImage = Enumerable.Range(1, OrderSize).Select(k => Picture("Order" + n + "_" + k, customer.speechDialogue).gameObject).ToArray();
                // Three tray spots per customer, at x -1, 0 and 1.
                customer.trayPositions = Enumerable.Range(0, OrderSize).Select(k => Make("Tray" + n + "_" + (k + 1), body, k - 1, -2)).ToArray();
                body.SetActive(false);
            }
            return level;
        }

        static void BuildRegister(Level level, GameObject dragging)
        {
            // The wallet's contents sit at (5, 26.5) and the wallet drop spot just below at (5,
            // 26). Notes from the wallet and the receipt share these.
            GameObject walletContents = Make("WalletContents", level.gameObject, 5, 26.5f);
            GameObject walletSpot = Make("WalletSpot", walletContents, 5, 26);
            GameObject registerSpot = Make("RegisterSpot", level.gameObject, -1, 26);
            // One particle object is shared by all the register's coins. Wallet notes get neither
            // it nor a parentReference.
            GameObject particle = Make("WrongClick", level.gameObject);
            particle.AddComponent<ParticleSystem>();

            POSMachine pos = Picture("POSMachine", level.gameObject, 0, 27).gameObject.AddComponent<POSMachine>();
            GameObject screen = pos.gameObject;
            // The machine's own image is disabled, so Look skips it and lists only its children.
            screen.GetComponent<Image>().enabled = false;
            pos.background = Picture("POSBackground", screen).gameObject;
            pos.background.SetActive(false);
            pos.buttons = Picture("Keypad", screen).gameObject;
            pos.buttons.SetActive(false);
            pos.POSMachineText = Label("POSText", screen);
            pos.POSMachineText2 = Label("POSText2", screen);
            pos.historyText = Label("History", screen);
            pos.conveyorBelt = Picture("ConveyorBelt", screen, 1, 24).gameObject;
            // The belt's Animator starts disabled.
            pos.conveyorBelt.AddComponent<Animator>().enabled = false;
            pos.checkoutPosition = Make("CheckoutSpot", screen, 3, 24);
            pos.trayPosition = new GameObject[OrderSize];
            pos.priceTag = Enumerable.Range(0, OrderSize).Select(i => Picture("POSTag" + (i + 1), screen).gameObject).ToArray();
            pos.priceText = pos.priceTag.Select((tag, i) => Label("POSPrice" + (i + 1), tag).gameObject).ToArray();
            foreach (GameObject tag in pos.priceTag) tag.SetActive(false);
            pos.drawer = Picture("Drawer", screen, -1, 25).gameObject;
            pos.cashRegister = Picture("CashRegister", screen, -1, 26).gameObject;
            pos.cashRegister.AddComponent<Animator>();
            level.cashRegister = pos.cashRegister.AddComponent<CashRegister>();
            pos.currencyList = new Currency[coins.Length];
            for (int i = 0; i < coins.Length; i++)
            {
                string name = coins[i] < 1 ? "Coin" + System.Math.Round(coins[i] * 100) : "Bill" + coins[i];
                // Each coin sits in a row under the cash register at x = -3 + 0.5i, from -3 for
                // Coin1 to 1 for Bill20, on y 26. Its spawn spot is at the same point.
                Currency money = pos.currencyList[i] = Picture(name, pos.cashRegister, -3 + 0.5f * i, 26).gameObject.AddComponent<Currency>();
                money.value = coins[i];
                money.spawnPosition = Make(name + "Spot", pos.cashRegister, -3 + 0.5f * i, 26);
                money.registerPosition = registerSpot;
                money.walletPosition = walletSpot;
                money.wrongClickParticle = particle;
                money.parentReference = dragging;
                money.walletParentReference = walletContents;
            }
            // Hiding the register leaves every coin inactive in the hierarchy, so Engine.Drag
            // refuses them until the register is shown.
            pos.cashRegister.SetActive(false);

            Wallet wallet = Picture("Wallet", level.gameObject, 5, 26.5f).gameObject.AddComponent<Wallet>();
            // With a fill of 0, Look leaves the wallet out until something raises its fill. The
            // receipt below starts the same way.
            wallet.GetComponent<Image>().fillAmount = 0;
            wallet.walletParentReference = walletContents;
            wallet.currencyPosition = Make("NoteSpot", wallet.gameObject, 5, 27);
            // Each of the five notes starts at the wallet's contents point, marked as coming from
            // the wallet, and all share NoteSpot as their spawn spot.
            wallet.currency = notes.Select(value =>
            {
                Currency note = Picture("Note" + value, walletContents, 5, 26.5f).gameObject.AddComponent<Currency>();
                note.value = value;
                note.fromWallet = true;
                note.spawnPosition = wallet.currencyPosition;
                note.registerPosition = registerSpot;
                note.walletPosition = walletSpot;
                note.walletParentReference = walletContents;
                return note;
            }).ToArray();

            Receipt receipt = Picture("Receipt", level.gameObject, -2, 28).gameObject.AddComponent<Receipt>();
            receipt.GetComponent<Image>().fillAmount = 0;
            receipt.receiptPosition = Make("ReceiptSpot", level.gameObject, -2, 28);
            receipt.walletPosition = walletSpot;
            receipt.walletParentReference = walletContents;
        }

        /// <summary>
        /// The position is set in world coordinates after parenting, so a child does not inherit
        /// its parent's offset. For example, Make("X", p, 0, 3) lands at (0, 3) wherever p is.
        /// </summary>
        static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform);
            go.transform.position = new Vector3(x, y, 0);
            return go;
        }

        /// <summary>
        /// With picture set, the panel also gets an Image. Either way it starts inactive.
        /// </summary>
        static GameObject Panel(string name, bool picture = false)
        {
            GameObject panel = picture ? Picture(name, null).gameObject : Make(name);
            panel.SetActive(false);
            return panel;
        }

        /// <summary>
        /// The sprite is named after the lowercased object name, so StartButton shows as
        /// "startbutton" in Look.
        /// </summary>
        static Image Picture(string name, GameObject parent, float x = 0, float y = 0)
        {
            Image image = Make(name, parent, x, y).AddComponent<Image>();
            image.sprite = new Sprite(name.ToLowerInvariant());
            return image;
        }

        static Text Label(string name, GameObject parent)
        {
            // A label is placed at its parent's world position, since Make would otherwise put it
            // at the origin.
            return Make(name, parent, parent.transform.position.x, parent.transform.position.y).AddComponent<Text>();
        }

        static AudioSource Source(string name, SoundManager sound)
        {
            // Each audio source is a child of the SoundManager object.
            return Make(name, sound.gameObject).AddComponent<AudioSource>();
        }
    }
}
