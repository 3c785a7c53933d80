using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestAd : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        List<string> strlist = new List<string>();
        ArrayList arrayList = new ArrayList();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// These ad methods have empty bodies, so calling them does nothing.
    /// </summary>
    public void requestBannerad()
    {
    }

    public void showBannerad()
    {
    }

    public void showInterad()
    {
    }
}
