// The engine's part, as there are no scene files: builds a small scene in code, runs its frames and prints
// what the game's scripts do in it.
using DarkTonic.MasterAudio;
using Elnovex;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.MasterAudioIntegration;
using PathologicalGames;
using UnityEngine;

const float frameTime = 0.1f;

// Click to move: a camera looking down on a ground box, and an agent; a left click on the ground.
new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0f, 10f, 0f);
var ground = new GameObject("Ground").AddComponent<BoxCollider>();
ground.center = new Vector3(50f, 0f, 50f);
ground.size = new Vector3(100f, 1f, 100f);
var agent = new GameObject("Agent").AddComponent<ClickToMove>();
Input.PressMouseButton(0, new Vector3(30f, 40f, 0f));
Engine.Frame(frameTime);
Debug.Log("Agent destination: " + agent.GetComponent<NavMeshAgent>().destination);

// The popup manager, the backend and a "Popup" pool holding a confirmation popup with two buttons.
Engine.SetField(new GameObject("PopupManager").AddComponent<GoodPopupManager>(), "despawnDelay", 0.3f);
new GameObject("Backend").AddComponent<BackendController>();
var popup = new GameObject("confirmation-popup").AddComponent<GoodPopupWindow>();
popup.titleLabel = Child<UILabel>(popup.transform);
popup.bodyLabel = Child<UILabel>(popup.transform);
for (int i = 0; i < 2; i++)
{
    popup.Buttons.Add(Child<UIButton>(popup.transform));
    Child<UILabel>(popup.Buttons[i].transform);
}
PoolManager.Pools["Popup"] = new SpawnPool();
PoolManager.Pools["Popup"].Add("confirmation-popup", popup.transform);

GoodPopupManager.OnPopupStarted += name => Debug.Log("Popup started: " + name);
ElnovexSingleton<GoodPopupManager>.Instance.ShowConfirmationPopup("Leave the level?", "Quit", "Yes", "No", index => Debug.Log("Button pressed: " + index));
Debug.Log(popup.titleLabel.text + ": " + popup.bodyLabel.text + " [" + popup.Buttons[0].transform.GetChild(0).GetComponent<UILabel>().text + "]");
EventDelegate.Execute(popup.Buttons[0].onClick);
for (int i = 0; i < 4; i++) Engine.Frame(frameTime);
Debug.Log("Popup back in the pool: " + !popup.gameObject.activeSelf);

// MasterAudio with one bus, and a FadeBus task run by its node until it ends.
var audio = new GameObject("MasterAudio").AddComponent<MasterAudio>();
audio.groupBuses.Add(new GroupBus { busName = "Music" });
var fade = new FadeBus { busName = "Music", volume = 0.25f, fadeTime = 0.2f };
Status status;
do
{
    Engine.Frame(frameTime);
    status = fade.ExecuteAction(audio.gameObject);
} while (status == Status.Running);
Debug.Log("FadeBus " + status + ": bus Music at volume " + audio.groupBuses[0].volume);

static T Child<T>(Transform parent) where T : Component
{
    var child = new GameObject(typeof(T).Name).AddComponent<T>();
    child.transform.parent = parent;
    return child;
}
