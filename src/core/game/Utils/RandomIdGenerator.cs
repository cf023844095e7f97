/*
 * Builds ids from "ID", a UTC timestamp, a dash and a random integer from 100000 up to but
 * excluding Int32.MaxValue.
 */
using System;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using UnityEngine;

namespace Zaltanix.Core.Game.Utils
{
	public class RandomIdGenerator : MonoBehaviour
	{
		public static string GenerateNewId()
		{
			return "ID"+DateTime.UtcNow.ToTimestamp()+"-"+UnityEngine.Random.Range(100000, Int32.MaxValue);
		}
    }
}
