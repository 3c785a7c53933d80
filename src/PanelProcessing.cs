/*
 * Keeps a static flag that is true from this panel's OnEnter until its OnExit. Other code can
 * check it without a panel reference.
 */
using UnityEngine;

public class ProcessingContext : BaseContext
{
    public static bool isShow;
    public ProcessingContext()
        : base(Constants.PanelConstants.PROCESSING, "OnEnter", "OnExit")
    {
    }
}

public class PanelProcessing : AnimateInOutPanel
{
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        ProcessingContext.isShow = true;
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        ProcessingContext.isShow = false;
    }
}
