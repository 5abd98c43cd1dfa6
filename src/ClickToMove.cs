/*
 * Sends the attached navigation agent to the world point clicked with the left mouse button.
 */
using UnityEngine;

[RequireComponent(typeof(NavMeshAgent))]

public class ClickToMove : MonoBehaviour
{
    NavMeshAgent navAgent;

    void Awake()
    {
        navAgent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        RaycastHit hitInfo;
        if (Input.GetMouseButtonDown(0))
        {
            // A click that hits no collider is ignored, and the agent keeps its current
            // destination.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, float.PositiveInfinity))
                navAgent.SetDestination(hitInfo.point);
        }
    }
}
