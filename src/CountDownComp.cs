/*
 * Holds a level controller reference and two time fields; every method body is empty, so calls
 * have no effect.
 */
using UnityEngine;

public class CountDownComp : MonoBehaviour
{
    public LevelController levelController;
    int _totalTime;
    int _curTime;



    public void setDta(int totalTime,int curTime)
    {


    }

    public void startCountDown()
    {

    }



    void Start()
    {

    }

    void Update()
    {

    }

}
