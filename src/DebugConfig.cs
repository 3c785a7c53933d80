/*
 * Draws an optional FPS counter and an on-screen log with Unity's immediate-mode GUI, and gates
 * static debug output on a flag. Update counts frames while the counter is shown and recomputes
 * fps each time more than updateInterval seconds of real time have passed; OnGUI only displays the
 * last value. ExportLog appends a line both to a file and to the static log string that OnGUI
 * prints.
 */
using UnityEngine;

public class DebugConfig : MonoBehaviour
{
    public bool ShowFPS;
    public bool ShowLog = false;
    public static bool ShowDebugLog;

    public float updateInterval = 0.5f;

    private double lastInterval;
    private int frames = 0;
    private float fps;

    private bool isShow = true;
    

    // 是否显示在手机上
    public bool isShowOnGui = false;
    private bool isLog = true;
    static string log = " ";

    void Start()
    {
        lastInterval = Time.realtimeSinceStartup;
        isShow = true;
        frames = 0;
        // ShowDebugLog is static, so it stays false until some instance runs Start, and the last
        // instance to start decides it for every DebugLog and ExportLog call.
        ShowDebugLog = ShowLog;
    }

    void OnGUI()
    {
        if(ShowFPS)
        {
            if (GUILayout.Button("FPS"))
            {
                isShow = !isShow;
            }
            if (isShow)
            {
                GUILayout.Button("FPS: " + fps.ToString("f2"));
            }
        }
        if(isShowOnGui)
        {
            if (GUILayout.Button("Close"))
            {
                isLog = !isLog;
            }
            if (isLog)
            {
                GUILayout.Label("Log: " + log);
            }
        }
    }

    void Update()
    {
        if (ShowFPS)
        {
            if (isShow)
            {
                ++frames;
                float timeNow = Time.realtimeSinceStartup;
                if (timeNow > lastInterval + updateInterval)
                {
                    // Example: 30 frames over 0.5 s of real time gives 60.
                    fps = (float)(frames / (timeNow - lastInterval));
                    frames = 0;
                    lastInterval = timeNow;
                }
            }
        }
    }
    public static void DebugLog(object context)
    {
        if (ShowDebugLog)
        {
            Debug.Log(context);
        }
    }

    public static void ExportLog(string content)
    {
        if (ShowDebugLog)
        {
            AssetUtil.AppendTextToPersistent("/sdcard/wordjy/debuglog/log.txt", content + "\n");
            log += content + "\n";
        }
        
    }

}
