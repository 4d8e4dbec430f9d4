/*
 * Serializable record of an app id and ad unit ids, tagged with the platform target they apply to.
 */
using System;
using UnityEngine;

[Serializable]
public class MobileAdInfo
{
    public Target target = Target.AndroidTest;
    public string AppId = "unexpected_platform";
    public string BannerId = "unexpected_platform";
    public string InterstitialId = "unexpected_platform";
    public string RewardedId = "unexpected_platform";



    [Serializable]
    public enum Target { Android, Ios, AndroidTest, IosTest };
}
