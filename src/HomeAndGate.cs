/*
 * A Unity component registers a handler on the global event dispatcher in Start and removes it in
 * OnDestroy. Its public methods only write debug log lines.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>入口类</summary>
public class HomeAndGate : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
		// The event name string must match the one passed to removeEventListener in OnDestroy
		// exactly.
		Global.eventDispatcher.addEventListener("TestEvent222444", new EventDispatcherDelegate(testEventDispather));

		DebugConfig.DebugLog("start..3..");

	}

	void OnDestroy () {
		Global.eventDispatcher.removeEventListener("TestEvent222444", testEventDispather);
	}

    // Update is called once per frame
    void Update()
    {

    }

	/// <summary>Starts the gate.</summary>
	public void startGate()
	{
		
		DebugConfig.DebugLog("startGate....");
	}


	public void testEventDispather(Event evt)
	{
		DebugConfig.DebugLog("testEventDispather....");
		// Logs the dispatched event's name between start and end markers.
		DebugConfig.DebugLog(evt.name);

		DebugConfig.DebugLog("testEventDispather  end....");
	}

	

	public void testNetWWWff(string result){
		DebugConfig.DebugLog("testNetWWWff....");
		DebugConfig.DebugLog("result:"+result);
	}

	/// <summary>
	/// Mirrors testNetWWWff, but logs an error string.
	/// </summary>
	public void testNetWWWfffaile(string error){
		DebugConfig.DebugLog("testNetWWWfffaile....");
		DebugConfig.DebugLog("error:"+error);
	}
}
