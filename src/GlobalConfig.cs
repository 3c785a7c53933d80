using UnityEngine;


/// <summary>全局方法</summary>
public class GlobalConfig
{
    //APP 版本号
    public static string APP_V = "1.2";
}
