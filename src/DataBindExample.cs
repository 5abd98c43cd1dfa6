using UnityEngine;
using NodeCanvas;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

public class DataBindExample : MonoBehaviour
{
    [SerializeField] //if we want it serializable
    private float _myFloat;
    public float myFloat //this will expose a float
    {
        get { return _myFloat; }
        set { _myFloat = value; Debug.Log("Property value set to: " + value); } //you can do anything here
    }

    private float timer;

    /// <summary>
    /// Returning Running keeps the bound node active each frame; on reaching waitTime the timer
    /// resets so the next call waits again from zero.
    /// </summary>
    public Status WaitAction(float waitTime) {
        //this is a Function that returns Status type and all defined parameters
        //WaitAction(float waitTime) are visible and assignable to BlackboardVariables
        //from the node's editor. 

        //This function will run a simple timer and on reaching 'waitTime' parameter, will return Success
        if (timer >= waitTime) {
            timer = 0f;
            return Status.Success;
        }

        // The check comes before adding, so success arrives on the frame after the total reaches
        // waitTime.
        timer += Time.deltaTime; //keep adding up time on every frame
        return Status.Running; //if 'waitTime' not reached, return Running.
    }


}
