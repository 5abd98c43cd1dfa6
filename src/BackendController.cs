using System.Collections;
using UnityEngine;
using Elnovex;

/*! \brief The backend singleton. It holds the loading popup's timeout, started by name from GoodPopupManager.ShowLoadingPopup. */
public class BackendController : ElnovexSingleton<BackendController>
{
	/// <summary> /// Seconds a loading popup shows before the timeout hides it. /// </summary>
	[SerializeField]
	private float timeout;

	/// <summary> \brief Started and stopped by its name, "TimeOutHandler". Hides the loading popup once the timeout passes. </summary>
	IEnumerator TimeOutHandler()
	{
		yield return new WaitForSeconds(timeout);
		ElnovexSingleton<GoodPopupManager>.Instance.HideLoadingPopup();
	}
}
