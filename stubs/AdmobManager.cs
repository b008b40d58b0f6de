// Stand-in for the AdMob interstitial-ad manager: prints that an ad would show.
using System;
using UnityEngine;

public class AdmobManager : MonoBehaviour
{
	public void ShowInter()
	{
		Console.WriteLine("Interstitial ad would show here");
	}
}
