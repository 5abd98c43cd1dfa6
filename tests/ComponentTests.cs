/*
 * Tests two components in a freshly cleared engine. The first is a click-to-move agent that takes
 * its destination from a mouse click on a collider. The second is a data-bind example whose float
 * property logs each set and whose wait action reports a status each frame.
 */
using NodeCanvas.Framework;
using UnityEngine;
using Xunit;

public class ComponentTests
{
    [Fact]
    public void LeftClickOnAColliderSetsTheDestinationAndAClickOnEmptySpaceIsIgnored()
    {
        Engine.Clear();
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0f, 10f, 0f);
        var ground = new GameObject("Ground").AddComponent<BoxCollider>();
        ground.center = new Vector3(50f, 0f, 50f);
        ground.size = new Vector3(100f, 1f, 100f);
        var agent = new GameObject("Agent").AddComponent<ClickToMove>().GetComponent<NavMeshAgent>();
        Input.PressMouseButton(0, new Vector3(30f, 40f, 0f));
        Engine.Frame(0.25f);
        // The ground box is 1 high and centred at y 0, so a hit on its top lands at y 0.5.
        Assert.Equal("(30.0, 0.5, 40.0)", agent.destination.ToString());
        // x 300 lies past the box's 0 to 100 span, so nothing is hit and the destination must stay
        // as it was.
        Input.PressMouseButton(0, new Vector3(300f, 40f, 0f));
        Engine.Frame(0.25f);
        Assert.Equal("(30.0, 0.5, 40.0)", agent.destination.ToString());
    }

    [Fact]
    public void MyFloatLogsItsValueAndWaitActionRunsUntilTheWaitTimeThenStartsOver()
    {
        Engine.Clear();
        var example = new GameObject("Example").AddComponent<DataBindExample>();
        Assert.Contains("Property value set to: 2.5", Scene.Log(() => example.myFloat = 2.5f));
        var statuses = new Status[4];
        for (int i = 0; i < statuses.Length; i++)
        {
            Engine.Frame(0.25f);
            statuses[i] = example.WaitAction(0.5f);
        }
        // With quarter-second frames and a 0.5 wait, only the third call succeeds, and the fourth
        // is Running again.
        Assert.Equal(new[] { Status.Running, Status.Running, Status.Success, Status.Running }, statuses);
    }
}
