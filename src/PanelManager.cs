/*
 * Tracks open panels as a stack of BaseContext and drives their lifecycle calls. PushPanel pauses
 * the panel on top, then pushes and enters the new one. PopPanel exits the top panel and resumes
 * the one that is then on top. A Tips panel never pauses the panel below it, so closing a Tips
 * panel does not resume anything, which keeps pause and resume paired. Panel objects come from
 * PanelRegistry through GetPanel, so every context's view type must be registered there before it
 * is pushed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面管理器
/// </summary>
public class PanelManager
{
    public Transform CanvasRoot;
    public Transform MainRoot;
    public Transform PopRoot;
    public Transform LoadingRoot;
    public Transform TipsRoot;

    private static PanelManager _instance;
    private Stack<BaseContext> contextStack;

    public static PanelManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // Created on first access, so the scene must already contain the canvas objects
                // that InitCanvas looks up.
                _instance = new PanelManager();
            }
            return _instance;
        }
    }

    public PanelManager()
    {
        contextStack = new Stack<BaseContext>();
        // GameObject.Find only finds active objects, so "CanvasRoot" must be active when the
        // instance is first created.
        InitCanvas();
    }

    /// <summary>
    /// 打开界面
    /// </summary>
    public void PushPanel(BaseContext nextContext)
    {
        //执行当前界面暂停
        if (nextContext.ViewType.showType != ShowType.Tips && contextStack.Count > 0)
        {
            BaseContext context = contextStack.Peek();
            PanelBase currentPanel = GetPanel(context);
            //执行当前界即将暂停
            currentPanel.OnPause(context);
        }
        //执行下一个当界面进入
        contextStack.Push(nextContext);
        PanelBase nextPanel = GetPanel(nextContext);
        //执行下一个界面进入
        nextPanel.OnEnter(nextContext);
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void PopPanel()
    {
        // On an empty stack nothing is exited and the resume check below is also skipped.
        if (contextStack.Count > 0)
        {
            BaseContext closeContext = contextStack.Peek();
            contextStack.Pop();
            PanelBase closePanel = GetPanel(closeContext);
            //执行当前页面退出
            closePanel.OnExit(closeContext); 
            //如果是弹出一个tips属性的界面，前面的界面无需恢复
            if (closeContext.ViewType.showType == ShowType.Tips)
            {
                // Returning here keeps the panel below paused-free, matching PushPanel, which
                // skipped OnPause for Tips.
                return;
            }
        }
        //把前面的界面重新进入，暂缓容器里面的界面
        if (contextStack.Count > 0)
        {
            BaseContext context = contextStack.Peek();
            PanelBase nextPanel = GetPanel(context);
            //面板恢复
            nextPanel.OnResume(context);
        }
    }

    /// <summary>
    /// 回到指定界面
    /// </summary>
    public void BackToPanel(BaseContext context)
    {
        // Panels are popped and exited from the top down until one matches the context, which
        // stays on the stack and resumes. If none matches, every panel is exited and the stack
        // ends empty.
        for (int i = contextStack.Count; i > 0; i--)
        {
            BaseContext closeContext = contextStack.Peek();
            PanelBase closePanel = GetPanel(closeContext);
            if (context.IsSame(closeContext))
            {
                // The matching panel stays on the stack and is resumed with the passed context,
                // not the one that was stored.
                closePanel.OnResume(context);
                return;
            }
            contextStack.Pop();
            closePanel.OnExit(closeContext);
        }
    }

    /// <summary>
    /// 返回当前界面
    /// </summary>
    public BaseContext PeekOrNull()
    {
        if (contextStack.Count > 0)
        {
            return contextStack.Peek();
        }
        return null;
    }

    /// <summary>
    /// 获取界面
    /// </summary>
    private PanelBase GetPanel(BaseContext context)
    {
        // Get returns null for an unregistered view type, and this method then returns null too.
        GameObject go = PanelRegistry.Instance.Get(context.ViewType);
        if (null != go)
        {
           return go.GetComponent<PanelBase>();
        }
        return null;
    }

    //初始化Canvas
    private void InitCanvas()
    {
        if (null == CanvasRoot)
        {
            // The four sub-roots are looked up by name under CanvasRoot; SetParent in PanelBase
            // relies on them.
            CanvasRoot = GameObject.Find("CanvasRoot").transform;
            MainRoot = UITools.GetTransform(CanvasRoot, "Main");
            PopRoot = UITools.GetTransform(CanvasRoot, "Pop");
            LoadingRoot = UITools.GetTransform(CanvasRoot, "Loading");
            TipsRoot = UITools.GetTransform(CanvasRoot, "Tips");
        }
    }
}
