/*
 * Enums for level kinds and screen kinds, numbered from zero.
 */
using UnityEngine;
//关卡的类型
public enum GameType
{
    Normal=0,
    Daily=1,
    Pvp=2,
}
//屏幕的类型
public enum ScreenType
{
    Noraml=0,
    Pad=1,
    X=2,
}
