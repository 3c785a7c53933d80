using UnityEngine;
using System;

public class TestSpingTween : MonoBehaviour {
	// Use this for initialization

	void Start () {
        // Starts the WordTool singleton when this component starts.
        Wordtool.WordTool.Instance.start();
        String offset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).ToString();
        int s=0;
	}

    public void play()
    {
        AssetUtil.test();
    }
    
    // Update is called once per frame
    void Update () {

	}
}
