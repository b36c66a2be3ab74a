/*
 * Base class for the game tests. It captures console output, resets the engine and the game's
 * static state, points PlayerPrefs at a temporary file and builds the scene. Each typed command is
 * followed by one frame. The helpers build on each other: Serve chains PutOrderOnBelt, RingUp and
 * Pay, and each reads Customer.instance, Wallet.instance and POSMachine.instance only when it
 * runs. Tests in the assembly run one at a time because the engine, the console and the statics
 * are shared by the whole process.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using HighSchoolCashier;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Loads the game as the example host does, each test with its own PlayerPrefs file, and
    /// types lines into it, each followed by one frame.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        readonly TextWriter console = Console.Out;
        protected readonly StringWriter output = new StringWriter();
        /// <summary>
        /// Each test instance gets its own temporary file, which Dispose deletes.
        /// </summary>
        protected readonly string prefs = Path.GetTempFileName();

        protected GameTest()
        {
            Console.SetOut(output);
            Launch();
        }

        // A fresh start of the program over the same PlayerPrefs file.
        protected void Launch()
        {
            Engine.Reset();
            // Among PlayerStats' public statics, array fields are set to null and generic
            // collections are emptied. Other fields keep their values between tests.
            foreach (FieldInfo field in typeof(PlayerStats).GetFields(BindingFlags.Public | BindingFlags.Static))
                if (field.FieldType.IsArray) field.SetValue(null, null);
                else if (field.FieldType.IsGenericType) ((System.Collections.IList)field.GetValue(null)).Clear();
            Items.clones.Clear();
            Items.positionCounter = Items.tagPositionCounter = 0;
            Currency.clones.Clear();
            // The private static adsRemoved is reset through reflection.
            typeof(ConsoliGSSUtills).GetField("adsRemoved", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            // Setting File also drops the cached values, so the next read loads from this test's
            // file.
            PlayerPrefs.File = prefs;
            Layout.Build();
        }

        public void Dispose()
        {
            Console.SetOut(console);
            File.Delete(prefs);
        }

        protected void Type(params string[] lines)
        {
            foreach (string line in lines)
            {
                Commands.Type(line);
                Engine.Step();
            }
        }

        protected string Look()
        {
            // Only the text that Commands.Look writes is returned, cut from the buffer length
            // before the call.
            int start = output.ToString().Length;
            Commands.Look();
            return output.ToString().Substring(start);
        }

        protected void StartLevel(int level)
        {
            Type("MainMenu.StartGame", "GameManager.OpenChapter", "GameManager.SelectLevel " + level, "GameManager.PlayLevel", "wait 8");
        }

        protected void PutOrderOnBelt()
        {
            foreach (int order in Customer.instance.orders)
                Type("drag " + Customer.instance.ActiveItems[order].gameObject.name + " 0 24", "wait 0.5");
        }

        // Types each price shown on the register's tags, then sums it.
        protected void RingUp()
        {
            Type("wait 1");
            for (int i = 1; i <= Customer.instance.orderCount; i++)
                EnterPrice(TextOf("POSPrice" + i).Substring(1));
            Type("wait 4");
        }

        protected void EnterPrice(string price)
        {
            foreach (char key in price) Type("POSMachine.EnterCost " + key);
            Type("POSMachine.AddCost");
        }

        // Hands the wallet's note to the register, then the change from the register, largest first.
        protected void Pay()
        {
            Type("drag " + Wallet.instance.spawn.gameObject.name + " -1 26", "wait 1");
            // Each currency is dragged as long as the remaining change still covers it. For
            // example, change of 0.35 with 0.25 and 0.10 takes one of each.
            foreach (Currency money in POSMachine.instance.currencyList.Reverse())
                while (POSMachine.instance.change >= money.value)
                    Type("drag " + money.gameObject.name + " 5 26.5", "wait 0.5");
            Type("wait 3");
        }

        protected void Serve()
        {
            PutOrderOnBelt();
            RingUp();
            Pay();
            Type("drag Receipt 5 26.5", "wait 3");
        }

        protected static T Find<T>(string name) where T : class
        {
            // Returns the first object with exactly this name. First throws when no object has it.
            return Engine.Objects.First(go => go.name == name).GetComponent<T>();
        }

        protected static string TextOf(string name)
        {
            return Find<UnityEngine.UI.Text>(name).text;
        }
    }
}
