using UnityEngine;
using System.Collections.Generic;
using System.Linq;
namespace HighSchoolCashier
{
public class RandomGenerator : MonoBehaviour {
		public static System.Random random = new System.Random();

		/// <summary>
		/// Returns count distinct values from min to max-1 in shuffled order. When count exceeds
		/// max - min, values below min can appear.
		/// </summary>
		public static List<int> GenerateRandomNumbers(int count, int min, int max)
		{
			//if the number is in the set, try the next one
			HashSet<int> num = new HashSet<int>();



			for (int i = max - count; i < max; i++)
			{

				if (!num.Add(random.Next(min, i + 1)))
				{
					// On a collision, i is used instead; i has not been drawn before, since
					// earlier draws were all at most i - 1.
					num.Add(i);
				}
			}
			List<int> list = num.ToList();

			// Fisher–Yates shuffle, because HashSet order keeps values near their insertion order.
			for (int i = list.Count - 1; i > 0; i--)
			{

				// Pick a random element to swap.
				int j = random.Next(i + 1); // 0 <= j <= i

											// Swap.
				int tmp = list[j];
				list[j] = list[i];
				list[i] = tmp;
			}

			return list;
		}

		public List<int> GenerateRandom(int count, int limit) {

            Debug.Log("generate Random");
            	return GenerateRandomNumbers(count, 0, limit);
		}
	}
}
