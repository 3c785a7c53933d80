/*
 * Declares a parameterless delegate type for callbacks.
 */
using Facebook.Unity;
using UnityEngine;

public class DelegateForCallBack
{
    public DelegateForCallBack()
    {

    }

    public delegate void DelegateForCallBackNoParams();
}
