/*
 * Shows and hides pooled NGUI popups one window at a time. Each popup is spawned by prefab name
 * from the "Popup" pool, filled with text, and wired so its buttons, input field and toggle call
 * back into this manager, which forwards to the caller's delegate. A show call runs in a fixed
 * order: a Prepare method spawns the prefab, clears the stored callbacks, stores the new one and
 * sets currentPopup. Then AddButton, AddInput or AddToggle bind the widgets, ShowPopup plays the
 * enter tween and raises OnPopupStarted, ShowDecors tweens in the requested decors, and
 * MadLevelEnabled(false) blocks level map input. Separate holders track a timed notification, a
 * loading spinner and a scene dialog, so these can be up alongside a window popup. Each close path
 * (HidePopup, HideInput, HideLoadingPopup or the notification timer) despawns to the pool and
 * re-enables level map input.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine.Events;

namespace Elnovex
{
    /*! \brief The PopupManger class is a singleton that contains information and methods to control in game popups. This manager will just prepare the popup, the prefab is spawned from the popup pool. Manager will then populate variables on the prefab with the correct data. Custom allowed.
     *  
     *  To spawn a generic popup, use: ElnovexSingleton<GoodPopupManager>.Instance.ShowGenericPopup(); \n 
     *  To spawn a loading popup animation, use: ElnovexSingleton<GoodPopupManager>.Instance.ShowLoadingPopup(); \n 
     *  
    */
    public class GoodPopupManager : ElnovexSingleton<GoodPopupManager>
    {
		/// <summary> \brief Delegate to register event when Popup started. Passes string gameObject.name. </summary>
		public delegate void PopupStartedDelegate(string popup);
		/// <summary>
		/// Raised by ShowPopup with the spawned object's name, which every Prepare method sets to
		/// the prefab string.
		/// </summary>
		public static event PopupStartedDelegate OnPopupStarted;

		/// <summary> \brief Delegate to register event when Popup ended. Passes string gameObject.name. </summary>
		public delegate void PopupEndedDelegate(string popup);
		/// <summary>
		/// Raised from OnTweenOutDecor, once per decor or dialog deactivated there, carrying the
		/// name ShowDecors saved.
		/// </summary>
		public static event PopupEndedDelegate OnPopupEnded;

		/// <summary> /// The delay used when despawning the popup./// </summary>
        [SerializeField]
        private float despawnDelay;	

		/// <summary> /// The button callback method.  Current popup holds appropirate button count, so we need to rebind button pressed events each time. Unity issue, see EventDelegate.  /// </summary>
        protected UnityAction<int> buttonCallbackMethod;

		/// <summary> /// The input callback method. When popup with input is used, we need to rebind input events./// </summary>
        protected UnityAction<string> inputCallbackMethod;

		/// <summary> /// The toggle callback method.  Same as above, but with verification dialog./// </summary>
        protected UnityAction<bool> toggleCallbackMethod;

		/// <summary> /// The overlay sprite./// </summary>
        [SerializeField]
		protected GameObject overlay;

		/// <summary> /// The left decor sprite./// </summary>
        [SerializeField]
        protected GameObject leftDecor;

		/// <summary> /// The right decor sprite./// </summary>
        [SerializeField]
        protected GameObject rightDecor;

		/// <summary> /// The top decor sprite./// </summary>
        [SerializeField]
        protected GameObject topDecor;
		
		/// <summary> /// The current popup we are using. /// </summary>
		public GoodPopupWindow currentPopup;

		/// <summary> /// The current timed popup we are using.  This is used for notifications./// </summary>
		protected GoodPopupTimed currentTimed;

		/// <summary> /// The current loading popup we are using.  /// </summary>
		protected GoodPopupLoading currentLoading;

		/// <summary> /// The current input popup we are using.  This has access to the input component and values./// </summary>
		protected GoodPopupInput currentInput;
		
		/// <summary> /// The current dialog we are using.  /// </summary>
		public GoodPopupDialog currentDialog;

		/// <summary> /// Array of popup decors. Stored so we can disable decors for last popup./// </summary>
		public List<PopupDecors> decorList = null;

		/// <summary> /// Last spawned popup.  Used for OnPopupEnded events. /// </summary>
		private string lastPopupName = string.Empty;

		/// <summary> /// Set while CoHidePopup waits to despawn the current popup. /// </summary>
		private bool isHiding;

		/// <summary> \brief Override awake so we can ensure singleton control is enforced. </summary>
		protected override void Awake()
		{
			base.Awake();
		}

		/// <summary> \brief Is a popup currently being used. <returns> If a popup is currently being used. </returns></summary>
		public bool HasActivePopup
		{
			get
			{
		        // Only the window popup counts; a timed notification, loading spinner or dialog
		        // can be on screen while this is false.
		        return currentPopup != null;
			}
		}

		/// <summary> \brief Is a timed popup currently being used. <returns> If a Timed popup is currently being used. </returns></summary>
		public bool HasTimedPopup
		{
			get
			{
		        return currentTimed != null;
			}
		}

        #region Dialog
        public void ShowDialog(string dialog)
        {
			// The dialog is a scene object held in currentDialog, not spawned from the pool, so it
			// is just activated and its text replaced on each call, with no guard against showing
			// it twice.
			GameObject dialogGO = currentDialog.gameObject;
            NGUITools.SetActive(dialogGO, true);
			currentDialog.Text = dialog;

			DOTweenAnimation doTweenAnimation = dialogGO.GetComponent<DOTweenAnimation> ();
			if (doTweenAnimation != null)
			{
				// Rewinding first restarts the enter tween from its start state, even if an
				// earlier exit tween left it hidden or halfway.
				doTweenAnimation.DORewind();
	            doTweenAnimation.DOPlayById("enter");
			}
        }

        public void HideDialog()
        {

			// Without an exit tween the dialog is deactivated at once through OnTweenOutDecor,
			// which also raises OnPopupEnded with lastPopupName.
			DOTweenAnimation doTweenAnimation = currentDialog.gameObject.GetComponent<DOTweenAnimation> ();
			if (doTweenAnimation != null)
			{
				doTweenAnimation.DOPlayById("exit");
			}			
			else
			{
				OnTweenOutDecor(currentDialog.gameObject);
			}
        }
        #endregion

        #region Popup Decors
        public void ShowDecors(List<PopupDecors> decors)
        {
            // A null list returns before lastPopupName is set, so it keeps whatever value it had.
            if (decors == null) return;
            // Kept so HideDecors tweens out exactly the pieces this popup turned on.
            decorList = decors;
            // A decor is shown only when it is assigned in the inspector and requested; Contains
            // is used, so duplicates in the list change nothing.
            if (leftDecor != null && decors.Contains(PopupDecors.Left))
            {
                TweenInDecor(leftDecor);
            }
            if (rightDecor != null && decors.Contains(PopupDecors.Right))
            {
                TweenInDecor(rightDecor);
            }
            if (topDecor != null && decors.Contains(PopupDecors.Top))
            {
                TweenInDecor(topDecor);
            }
            if (overlay != null && decors.Contains(PopupDecors.Overlay))
            {
                TweenInDecor(overlay);
            }
			// currentPopup must already be set by a Prepare method; its name is the prefab string,
			// reported later through OnPopupEnded.
			lastPopupName = currentPopup.name; 
        }



        public void HideDecors()
        {
			// A second call returns here, because the list is nulled at the end of the first.
			if (decorList == null) return;
            if (leftDecor != null && decorList.Contains(PopupDecors.Left))
            {
                TweenOutDecor(leftDecor);
            }
            if (rightDecor != null && decorList.Contains(PopupDecors.Right))
            {
                TweenOutDecor(rightDecor);
            }
            if (topDecor != null && decorList.Contains(PopupDecors.Top))
            {
                TweenOutDecor(topDecor);
            }
            if (overlay != null && decorList.Contains(PopupDecors.Overlay))
            {
                TweenOutDecor(overlay);
            }  
			decorList = null;
        }

        private void TweenInDecor(GameObject obj)
        {          
            // NGUITools.SetActive turns the object on before its tween is rewound and played, so
            // the enter tween runs on a visible object.
            NGUITools.SetActive(obj, true);
			DOTweenAnimation doTweenAnimation = obj.GetComponent<DOTweenAnimation> ();
			if (doTweenAnimation != null)
			{
				doTweenAnimation.DORewind();
				doTweenAnimation.DOPlayById("enter");
			}
        }

        private void TweenOutDecor(GameObject obj)
        {
			DOTweenAnimation doTweenAnimation = obj.GetComponent<DOTweenAnimation> ();
			if (doTweenAnimation != null)
			{
				// With an exit tween, this method neither deactivates the object nor raises
				// OnPopupEnded; both happen only if OnTweenOutDecor is called for it.
				doTweenAnimation.DOPlayById("exit");
			}
			else
			{
				OnTweenOutDecor(obj);
			}	        
        }

        /// <summary>
        /// Deactivates one decor and reports the popup end. Example: hiding Left and Overlay with
        /// no tweens calls this twice; the first call raises OnPopupEnded with the prefab name, and
        /// the second raises it with an empty string because the first call cleared the name.
        /// </summary>
        public void OnTweenOutDecor(GameObject obj)
        {
            NGUITools.SetActive(obj, false);
			if (OnPopupEnded != null) {
				OnPopupEnded (lastPopupName);
			}
			lastPopupName = string.Empty;

        }
        #endregion

        #region Loading
        public void ShowLoadingPopup()
        {
            // Only one spinner at a time; a second call while one is up does nothing and does not
            // restart the timeout.
            if (currentLoading != null) return;
            //LOADING 
            BackendController.Instance.StartCoroutine("TimeOutHandler");
            // The timeout coroutine just above is started by string name on BackendController,
            // which lets HideLoadingPopup stop it with the matching string.
            PrepareLoading("Loading-Popup");
            // Level map input stays blocked until HideLoadingPopup runs, either directly or
            // through PreparePopupWindow.
            MadLevelEnabled(false);

        }

        public void HideLoadingPopup()
        {
            if (currentLoading == null) return;
            // A string StopCoroutine only matches coroutines started by the same string on the
            // same object, so this call and the one in ShowLoadingPopup must keep the same name.
            BackendController.Instance.StopCoroutine("TimeOutHandler");
            PoolManager.Pools["Popup"].Despawn(currentLoading.transform);

            currentLoading = null;
            MadLevelEnabled(true);
        }
        #endregion

        #region Generic popups
        public void ShowGenericPopup(string prefabString, string titleText, string bodyText, string button1Text, UnityAction<int> buttonCallbackMethod, List<PopupDecors> decors = null)
        {
            // Only one window popup can exist; while currentPopup is set, this and the other
            // window-popup Show methods return here without queuing.
            if (currentPopup != null) return;

            // PreparePopupWindow also hides any loading spinner, so a popup shown after a request
            // replaces the spinner.
            GoodPopupWindow window = PreparePopupWindow(prefabString, titleText, bodyText, buttonCallbackMethod);
            
            // Button 0 reports index 0 to buttonCallbackMethod; the prefab's Buttons list needs at
            // least as many entries as the buttons bound.
            AddButton(window.Buttons[0], 0, button1Text);
            
            ShowPopup();
            // Decors come after the popup is set, so ShowDecors can record currentPopup.name.
            ShowDecors(decors);
            MadLevelEnabled(false);

        }

		public void ShowGenericPopup(string prefabString, string titleText, string bodyText, string button1Text, string button2Text, UnityAction<int> buttonCallbackMethod, List<PopupDecors> decors = null)
		{
			if (currentPopup != null) return;

			GoodPopupWindow window = PreparePopupWindow(prefabString, titleText, bodyText, buttonCallbackMethod);
			
			AddButton(window.Buttons[0], 0, button1Text);
			AddButton(window.Buttons[1], 1, button2Text);
			
			ShowPopup();
            ShowDecors(decors);
			MadLevelEnabled(false);
		}

		/// <summary>
		/// This three-button form shows no decors, so HideDecors later finds decorList null and
		/// returns.
		/// </summary>
		public void ShowGenericPopup(string prefabString, string titleText, string bodyText, string button1Text, string button2Text, string button3Text, UnityAction<int> buttonCallbackMethod)
		{
			if (currentPopup != null) return;

			GoodPopupWindow window = PreparePopupWindow(prefabString, titleText, bodyText, buttonCallbackMethod);
			
			AddButton(window.Buttons[0], 0, button1Text);
			AddButton(window.Buttons[1], 1, button2Text);
			AddButton(window.Buttons[2], 2, button3Text);
			
			ShowPopup();
            MadLevelEnabled(false);
		}

		//not for notification popup with knurled button
		public void ShowGenericPopup(string prefabString, UnityAction<int> buttonCallback) 
		{   
			if (currentPopup != null) return;

			// An empty body leaves the prefab's authored text in place.
			GoodPopupWindow window = PreparePopup(prefabString, string.Empty, buttonCallback);      

			// Every button the prefab holds is bound, with indices following list order and labels
			// kept as authored.
			for (int i=0; i<window.Buttons.Count; i++) {
				AddButton(window.Buttons[i], i, string.Empty);
			}

			ShowPopup();
            ShowDecors(new List<PopupDecors> { PopupDecors.Overlay});
            MadLevelEnabled(false);


		}
        #endregion

        #region Error popups
		public void ShowErrorPopup(string text, string button1Text, UnityAction<int> buttonCallbackMethod)
		{
			Debug.Log ("ShowErrorPopup");
            if (currentPopup != null) return;

			// Uses the fixed error-popup prefab; the text goes to the body, since this
			// PreparePopup overload has no title.
			GoodPopupWindow window = PreparePopup("error-popup", text, buttonCallbackMethod);      

			AddButton(window.Buttons[0], 0, button1Text);

			ShowPopup();
            MadLevelEnabled(false);
		}
        #endregion

        #region Input popups
        public void ShowInputPopup(string text, string button1Text, string placeholderPrompt, string defaultInputText, UnityAction<string> inputCallbackMethod)
        {
            Debug.Log("ShowInputPopup");
            if (currentPopup != null) return;

            // Passing the string callback makes PreparePopup store it as inputCallbackMethod and
            // leave buttonCallbackMethod null, so the button only closes the popup.
            GoodPopupWindow window = PreparePopup("input-popup", text, inputCallbackMethod);

            AddButton(window.Buttons[0], 0, button1Text);


            // currentInput is left unset for this popup, so ButtonPressed hides it, and
            // InputSubmitted reads the value through currentPopup.
            GoodPopupInput popup = window as GoodPopupInput;
            AddInput(popup.input, placeholderPrompt, defaultInputText);

            ShowPopup();
            MadLevelEnabled(false);
        }

        public void ShowPromoCodePopup(string titleText, string bodyText, string button1Text, string button2Text, UnityAction<int> buttonCallbackMethod, string placeholderPrompt, string defaultInputText, UnityAction<string> inputCallbackMethod, List<PopupDecors> decors = null)
		{
			if (currentPopup != null) return;

			// Title-and-body overload; the int callback lands in buttonCallbackMethod and the
			// string callback is stored separately below.
			GoodPopupWindow window = PreparePopup("PromoCode-Popup", titleText, bodyText, buttonCallbackMethod);

			
			AddButton(window.Buttons[0], 0, button1Text);
			AddButton(window.Buttons[1], 1, button2Text);			
			
			GoodPopupInput popup = window as GoodPopupInput;
			AddInput(popup.input, placeholderPrompt, defaultInputText);
			// Stored after PreparePopup, because that method clears all three callback fields.
			this.inputCallbackMethod = inputCallbackMethod;
			// With currentInput set, ButtonPressed does not hide the popup, so the caller closes
			// it with HideInput.
			currentInput = popup;
			
			ShowPopup();
            ShowDecors(decors);
			MadLevelEnabled(false);
		}

        public void ShowPromoCodeWithSubBtnPopup(string titleText, string bodyText, string button1Text, string button2Text, string button3Text, UnityAction<int> buttonCallbackMethod, string placeholderPrompt, string defaultInputText, UnityAction<string> inputCallbackMethod, string telco, List<PopupDecors> decors = null)
        {
            if (currentPopup != null) return;

			GoodPopupWindow window = null;
			// The telco string picks one of two prefab variants by exact match; PreparePopupNoBody
			// writes the title only, not bodyText.
			if (telco == "GLOBE")
			{
				window = PreparePopupNoBody("PromoCodeWithSubBtn-Popup-Globe", titleText, bodyText, buttonCallbackMethod);
			}
			if (telco == "SMART")
			{
				window = PreparePopupNoBody("PromoCodeWithSubBtn-Popup-Smart", titleText, bodyText, buttonCallbackMethod);
			}


            AddButton(window.Buttons[0], 0, button1Text);
            AddButton(window.Buttons[1], 1, button2Text);
            AddButton(window.Buttons[2], 2, button3Text);
			
			// The chosen prefab must carry a GoodPopupInput for popup.input to be reachable.
			GoodPopupInput popup = window as GoodPopupInput;
			AddInput(popup.input, placeholderPrompt, defaultInputText);
			this.inputCallbackMethod = inputCallbackMethod;
			currentInput = popup;


            ShowPopup();
            ShowDecors(decors);
            MadLevelEnabled(false);
        }

		public void ShowAutoSubscribeSuccessPopup(string titleText, string bodyText, string button1Text, UnityAction<int> buttonCallbackMethod, string placeholderPrompt, string defaultInputText, UnityAction<string> inputCallbackMethod, List<PopupDecors> decors = null)
		{
			if (currentPopup != null) return;

			GoodPopupWindow window = PreparePopup("AutoSubscribeSuccess-Popup", titleText, bodyText, buttonCallbackMethod);

			
			AddButton(window.Buttons[0], 0, button1Text);

			GoodPopupInput popup = window as GoodPopupInput;
			AddInput(popup.input, placeholderPrompt, defaultInputText);
			this.inputCallbackMethod = inputCallbackMethod;
			currentInput = popup;

			ShowPopup();
            ShowDecors(decors);
			MadLevelEnabled(false);
		}

        public void ShowRegistrationPopup(string bodyText, string button1Text, UnityAction<int> buttonCallbackMethod, string placeholderPrompt, string defaultInputText, UnityAction<string> inputCallbackMethod, List<PopupDecors> decors = null)
		{
			if (currentPopup != null) return;

			// Body text only, then the same one-button, input-bound, HideInput-closed pattern as
			// the auto-subscribe popup.
			GoodPopupWindow window = PreparePopup("Register-Popup", bodyText, buttonCallbackMethod);

			
			AddButton(window.Buttons[0], 0, button1Text);
			
			GoodPopupInput popup = window as GoodPopupInput;
			AddInput(popup.input, placeholderPrompt, defaultInputText);
			this.inputCallbackMethod = inputCallbackMethod;
			currentInput = popup;
			
			ShowPopup();
            ShowDecors(decors);
			MadLevelEnabled(false);

			// Sends a screen view named Registration each time the popup is actually shown; calls
			// dropped by the guard above send nothing.
			AndroidGoogleAnalytics.instance.SendView ("Registration");
		}

		public void ShowMysteryBoxPopup(string titleText, string bodyText, UnityAction<int> buttonCallbackMethod)
		{
			if (currentPopup != null) return;

			GoodPopupWindow window = PreparePopupWindow("MysteryBox-Popup", titleText, bodyText, buttonCallbackMethod);

			
			// Bound to ButtonPressedMysteryBox, which forwards the index but does not hide the
			// popup, so closing is left to the caller.
			AddButtonMysBox(window.Buttons[0], 0, string.Empty);
			
			ShowPopup();
			ShowDecors(new List<PopupDecors> { PopupDecors.Overlay});
			MadLevelEnabled(false);
			AndroidGoogleAnalytics.instance.SendView ("Mystery Box");
		}

        public void ShowVerificationPopup(string bodyText, string button1Text, string button2Text, UnityAction<int> buttonCallbackMethod, string placeholderPrompt, string defaultInputText, UnityAction<string> inputCallbackMethod, string toggleText, UnityAction<bool> toggleCallbackMethod, List<PopupDecors> decors = null)
		{
			if (currentPopup != null) return;

			GoodPopupWindow window = PreparePopup("Verify-Popup", bodyText, buttonCallbackMethod);

			
			AddButton(window.Buttons[0], 0, button1Text);
			AddButton(window.Buttons[1], 1, button2Text);
			// The third button keeps its prefab label and reports index 2.
			AddButton(window.Buttons[2], 2, string.Empty);
			
			GoodPopupInput popup = window as GoodPopupInput;
			AddInput(popup.input, placeholderPrompt, defaultInputText);
			this.inputCallbackMethod = inputCallbackMethod;

			// Without a toggle callback the toggle is left unbound, and ToggleChanged would do
			// nothing in any case.
			if (toggleCallbackMethod != null)
			{
				// Verify-Popup must be a GoodPopupVerify; ToggleChanged later reads it back
				// through currentInput.
				GoodPopupVerify verify = window as GoodPopupVerify;
				AddToggle(verify.toggle);
				this.toggleCallbackMethod = toggleCallbackMethod;
			}
				
			currentInput = popup;
			
			ShowPopup();
            ShowDecors(decors);
			MadLevelEnabled(false);
			AndroidGoogleAnalytics.instance.SendView ("Verification");
		}

		public void ChangeInputPopupStatus(string status)
		{
			// Only popups that set currentInput take a status; for others the call is ignored.
			if (currentInput == null) return;
			currentInput.Status = status;
		}
		
		public void HideInput()
		{
			if (currentInput == null) return;
			
			// Unlike HidePopup, this despawns at once, with no despawnDelay and no isHiding flag;
			// the tween is rewound so the pooled instance starts fresh on its next spawn.
			currentPopup.GetComponent<DOTweenAnimation>().DORewind();
			PoolManager.Pools["Popup"].Despawn(currentPopup.transform);
            // Decors are hidden before currentPopup is cleared, using the decorList set by
            // ShowDecors.
            HideDecors();
			currentPopup = null;
			currentInput = null;

			MadLevelEnabled(true);
		}
        #endregion
        
        #region Confirmation popups
        public void ShowConfirmationPopup(string text, string title, string button1Text, string button2Text, UnityAction<int> buttonCallbackMethod)
		{
			Debug.Log ("ShowConfirmationPopup");
            if (currentPopup != null) return;

			// The title is written after PreparePopup, because this overload sets only the body.
			GoodPopupWindow window = PreparePopup("confirmation-popup", text, buttonCallbackMethod);
		    window.TitleText = title;

			AddButton(window.Buttons[0], 0, button1Text);
			AddButton(window.Buttons[1], 1, button2Text);

			ShowPopup();
			ShowDecors(new List<PopupDecors> { PopupDecors.Overlay });
			MadLevelEnabled(false);
		}
        #endregion

        #region Settings popups
        public void ShowSettingsPopup(UnityAction<int> buttonCallbackMethod, UnityAction<List<bool>> toggleCallbackMethod)
        {
            if (currentPopup != null) return;

            GoodPopupWindow window = PreparePopup("settings-Popup", string.Empty, buttonCallbackMethod);


            AddButton(window.Buttons[0], 0, string.Empty);
            AddButton(window.Buttons[1], 1, string.Empty);

            ShowPopup();
            ShowDecors(new List<PopupDecors> { PopupDecors.Overlay });
            MadLevelEnabled(false);
        }
        #endregion

        #region Notification
        public void ShowNotificationPopup(string prefab, string text, float seconds, string spriteName = "")
        {
            // Notifications use currentTimed, separate from currentPopup, so one can appear over a
            // window popup; a second notification while one is up is dropped.
            if (currentTimed != null) return;

            GoodPopupTimed window = PrepareTimed(prefab);
            window.BodyText = text;
            // An empty spriteName keeps the prefab icon; any other value needs the prefab to be a
            // GoodPopupNotification.
            if (spriteName != string.Empty)
            {
                GoodPopupNotification popup = window as GoodPopupNotification;
                popup.IconSpriteName = spriteName;
            }

            ShowNotification(window);
            // Level map input stays blocked until HideNotification runs.
            MadLevelEnabled(false);
            // Invoke schedules OnHideNotification by name; with seconds = 3, the exit tween starts
            // three seconds after the show, and the despawn waits for that tween to complete.
            Invoke("OnHideNotification", seconds);
        }
        #endregion

        public void ShowNotification(GoodPopupTimed popup)
        {
            // The timed prefab needs a DOTweenAnimation; rewinding first lets a reused pooled
            // instance replay its enter tween from the start.
            popup.GetComponent<DOTweenAnimation>().DORewind();
            popup.GetComponent<DOTweenAnimation>().DOPlayById("enter");
            return;
        }

        public void MysteryBoxPlayAnim(string methodName, float timeDelay)
        {
            // Calls the named method on the popup's GoodPopupMysteryBox component after timeDelay
            // seconds, using Unity's Invoke by name.
            currentPopup.GetComponent<GoodPopupMysteryBox>().Invoke(methodName, timeDelay);
            return;
        }

        public void OnHideNotification()
        {
            // The despawn waits for the exit tween; HideNotification is attached here so it runs
            // when the popup reports its exit animation complete.
            currentTimed.GetComponent<DOTweenAnimation>().DOPlayById("exit");
            currentTimed.OnAnimExitComplete += HideNotification;
        }

        private void HideNotification()
        {
            Debug.Log("HideNotification");
            PoolManager.Pools["Popup"].Despawn(currentTimed.transform);
            // Unsubscribed before currentTimed is nulled, because the reference is still needed;
            // otherwise the pooled instance would call HideNotification again on its next exit.
            currentTimed.OnAnimExitComplete -= HideNotification;
            currentTimed = null;
            MadLevelEnabled(true);
            return;
        }
       

        public void ShowPopup()
		{
            // The number of tween components on the prefab decides how it appears: none, one, or
            // several.
            DOTweenAnimation[] animations = currentPopup.GetComponents<DOTweenAnimation>();
            if (animations == null || animations.Length == 0)
            {
                // With no tween, the popup is moved from its spawn point at (0, 1.5) to the origin
                // at z = -1 instead of animating in.
                currentPopup.transform.position = new Vector3(0f, 0f, -1f);
            }
            else if (animations.Length == 1)
            {
                // A single tween is played whatever its id.
                currentPopup.GetComponent<DOTweenAnimation>().DOPlay();
            }
            else
            {
                currentPopup.GetComponent<DOTweenAnimation>().DOPlayById("enter");
            }

			if (OnPopupStarted != null) {
				// Raised as soon as the enter tween starts, not when it finishes.
				OnPopupStarted(currentPopup.name);
			}
		}

        public void ShowOverlay()
        {
            // The overlay is switched directly, with no tween and without touching decorList, so
            // HideDecors does not know about this change.
            NGUITools.SetActive(overlay.gameObject, true);
        }

        public void HideOverlay()
        {
            NGUITools.SetActive(overlay.gameObject, false);
        }

        public void HidePopup()
        {
            // isHiding blocks a second hide while the despawn delay runs; ButtonPressed checks the
            // same flag.
            if (currentPopup == null || isHiding) return;
            // The coroutine runs on this manager, and the BackendController check only decides
            // whether it is started; level map input is re-enabled right away in either case,
            // before the delay ends.
            if (BackendController.Instance != null)
            {
                isHiding = true;
                StartCoroutine(CoHidePopup());
            }
            MadLevelEnabled(true);
        }

        /// <summary>
        /// Despawns the current popup after despawnDelay and resets the holders HidePopup left in
        /// place.
        /// </summary>
        IEnumerator CoHidePopup()
        {
            // During this wait currentPopup is still set, so HasActivePopup stays true and new
            // window popups are refused.
            yield return new WaitForSeconds(despawnDelay);
            DOTweenAnimation[] animations = currentPopup.GetComponents<DOTweenAnimation>();
            foreach (DOTweenAnimation anim in animations)
            {
                // Every tween is rewound and paused before the despawn, so the pooled object comes
                // back in its start state for the next ShowPopup.
                anim.DORewind();
                anim.DOPause();
            }
            PoolManager.Pools["Popup"].Despawn(currentPopup.transform);

            HideDecors();			
            currentPopup = null;
            currentInput = null;
            // Cleared last, so new presses and hides are accepted only once currentPopup is null.
            isHiding = false;
            yield return null;
        }

		public GoodPopupTimed PrepareTimed (string prefabString)
		{
			// Timed popups spawn at (0, 1, 0); the two-argument Vector3 constructor sets z to 0.
			Transform popupGO = PoolManager.Pools["Popup"].Spawn(prefabString, new Vector3(0.0f, 1), Quaternion.identity);
			GoodPopupTimed popup = popupGO.GetComponent<GoodPopupTimed>();
			
			currentTimed = popup;
			return popup;
		}

		public GoodPopupLoading PrepareLoading (string prefabString) // for loading animation
		{
			Transform popupGO = PoolManager.Pools["Popup"].Spawn(prefabString, new Vector3(0.0f, 0.0f), Quaternion.identity);
			GoodPopupLoading popup = popupGO.GetComponent<GoodPopupLoading>();
			
			currentLoading = popup;
			return popup;
		}

        public GoodPopupWindow PreparePopupWindow (string prefabString, string title, string body, System.Delegate callbackMethod)
        {
            Transform popupGO = PoolManager.Pools["Popup"].Spawn(prefabString, new Vector3(0.0f, 1.5f), Quaternion.identity);
            // Naming the instance after the prefab string gives OnPopupStarted and OnPopupEnded a
            // stable name instead of the one the pool assigned.
            popupGO.name = prefabString;

            GoodPopupWindow popup = popupGO.GetComponent<GoodPopupWindow>();
            // Empty strings keep the prefab's authored text.
            if (body != string.Empty)
            {
                popup.BodyText = body;
            }
            if (title != string.Empty)
            {
                popup.TitleText = title;
            }

            ResetCallbacks();

            // The callback goes to one field by its type; any other delegate type leaves all three
            // fields null, so button presses report nothing.
            if (callbackMethod is UnityAction<int>)
            {
                buttonCallbackMethod = callbackMethod as UnityAction<int>;
            }
            else if (callbackMethod is UnityAction<string>)
            {
                inputCallbackMethod = callbackMethod as UnityAction<string>;
            }

            // A loading popup still on screen is hidden and its timeout stopped, then the holders
            // are cleared before currentPopup is set below.
            HideLoadingPopup();
            // This also drops any currentInput, so a popup prepared here is closed by
            // ButtonPressed.
            ResetHolders();

            currentPopup = popup;
            return popup;
        }
		/// <summary>
		/// Used only by PreparePopupWindow; the other Prepare methods clear the same three fields
		/// inline.
		/// </summary>
		protected void ResetCallbacks()
		{
            buttonCallbackMethod = null;
            inputCallbackMethod = null;
            toggleCallbackMethod = null;
		}

        protected void ResetHolders()
        {
            currentInput = null;
            currentLoading = null;            
            currentPopup = null;
        }

        public GoodPopupWindow PreparePopup (string prefabString, string text, System.Delegate callbackMethod)
		{
			// Unlike PreparePopupWindow, this does not hide a loading spinner or reset the
			// holders, so a spinner already up stays on screen with the popup.
			Transform popupGO = PoolManager.Pools["Popup"].Spawn(prefabString, new Vector3(0.0f, 1.5f), Quaternion.identity);
            popupGO.name = prefabString;
			GoodPopupWindow popup = popupGO.GetComponent<GoodPopupWindow>();
			if (text != string.Empty)
			{
                popup.BodyText = text;
			}
			
			buttonCallbackMethod = null;
			inputCallbackMethod = null;	
			toggleCallbackMethod = null;	
			
			if (callbackMethod is UnityAction<int>)
			{
				buttonCallbackMethod = callbackMethod as UnityAction<int>;
			}
			else if (callbackMethod is UnityAction<string>)
			{
				inputCallbackMethod = callbackMethod as UnityAction<string>;
			}
			
			currentPopup = popup;
			return popup;
		}

		// use this for telco popup with subscribe/unsubscribe button
		public GoodPopupWindow PreparePopupNoBody (string prefabString, string title, string body, System.Delegate callbackMethod)
		{
			Transform popupGO = PoolManager.Pools["Popup"].Spawn(prefabString, new Vector3(0.0f, 1.5f), Quaternion.identity);
			popupGO.name = prefabString;
			GoodPopupWindow popup = popupGO.GetComponent<GoodPopupWindow>();
			if (body != string.Empty)
			{
			}
			if (title != string.Empty)
			{
				popup.TitleText = title;
			}
			
			buttonCallbackMethod = null;
			inputCallbackMethod = null;	
			toggleCallbackMethod = null;	
			
			if (callbackMethod is UnityAction<int>)
			{
				buttonCallbackMethod = callbackMethod as UnityAction<int>;
			}
			else if (callbackMethod is UnityAction<string>)
			{
				inputCallbackMethod = callbackMethod as UnityAction<string>;
			}
			
			currentPopup = popup;
			return popup;
		}

		
		/// <summary>
		/// Same steps as PreparePopupWindow, except that the spinner hide and holder reset are
		/// skipped.
		/// </summary>
		public GoodPopupWindow PreparePopup (string prefabString, string title, string body, System.Delegate callbackMethod)
		{
			Transform popupGO = PoolManager.Pools["Popup"].Spawn(prefabString, new Vector3(0.0f, 1.5f), Quaternion.identity);
			popupGO.name = prefabString;
			GoodPopupWindow popup = popupGO.GetComponent<GoodPopupWindow>();
			if (body != string.Empty)
			{
				popup.BodyText = body;
			}
			if (title != string.Empty)
			{
				popup.TitleText = title;
			}
				
			buttonCallbackMethod = null;
			inputCallbackMethod = null;	
			toggleCallbackMethod = null;	
			
			if (callbackMethod is UnityAction<int>)
			{
				buttonCallbackMethod = callbackMethod as UnityAction<int>;
			}
			else if (callbackMethod is UnityAction<string>)
			{
				inputCallbackMethod = callbackMethod as UnityAction<string>;
			}
			
			currentPopup = popup;
			return popup;
		}

		public void AddButton (UIButton button, int buttonIndex, string buttonText)
		{
			if (buttonText != string.Empty)
			{
				// The label is looked up as the button's first child, so prefabs must keep their
				// UILabel in that position.
				button.transform.GetChild(0).GetComponent<UILabel>().text = buttonText;
			}

			// NGUI binds by method name; parameters[0] is ButtonPressed's buttonIndex, set here to
			// this button's index.
			EventDelegate onClickEvent = new EventDelegate(this, "ButtonPressed");
			onClickEvent.parameters[0].value = buttonIndex;
			// Set replaces whatever handlers the reused pooled button had, so callbacks bound for
			// an earlier popup do not fire again.
			EventDelegate.Set(button.onClick, onClickEvent);
		}

		public void AddInput (UIInput input, string placeholderPrompt, string defaultInputText)
		{
			// value is the starting text; defaultText is the placeholder shown while the field is
			// empty.
			input.value = defaultInputText;
			input.defaultText = placeholderPrompt;

			EventDelegate onSubmit = new EventDelegate(this, "InputSubmitted");
			// Bound to onChange, so the input callback runs with the current value on each text
			// change, not only on submit.
			EventDelegate.Set(input.onChange, onSubmit);
		}

		public void AddToggle (UIToggle toggle)
		{
			EventDelegate onToggle = new EventDelegate(this, "ToggleChanged");
			EventDelegate.Set(toggle.onChange, onToggle);
		}

		public void ToggleChanged ()
		{
			if (toggleCallbackMethod != null)
			{
				// Reads through currentInput, which ShowVerificationPopup sets to the verify
				// popup.
				GoodPopupVerify popup = currentInput as GoodPopupVerify;
				toggleCallbackMethod(popup.ToggleValue);
			}
		}

		public void InputSubmitted ()
		{
			// Skipped when PreparePopup stored an int callback and no input callback was assigned
			// afterwards.
			if (inputCallbackMethod != null)
			{
				// Read through currentPopup, since the plain input popup leaves currentInput unset.
				inputCallbackMethod((currentPopup as GoodPopupInput).Value);
			}
		}

		/// <summary>
		/// Example: pressing button 1 on a confirmation popup calls HidePopup, which sets isHiding
		/// and starts the wait, and then runs callback(1) while currentPopup is still set, so a
		/// window popup shown from inside the callback is refused.
		/// </summary>
		public void ButtonPressed (int buttonIndex)
		{           
			// A second press during the hide delay is ignored, so the callback runs once.
			if (isHiding) return;

			// With currentInput set (promo, auto-subscribe, registration and verification popups),
			// the popup stays open for the caller to close with HideInput; otherwise it starts
			// closing before the callback runs.
			if (currentInput == null)
			{
				HidePopup();
             
			}            

	        if (buttonCallbackMethod != null)
			{
				buttonCallbackMethod(buttonIndex);
			}
		}

		public void AddButtonMysBox (UIButton button, int buttonIndex, string buttonText)
		{
			if (buttonText != string.Empty)
			{
				button.transform.GetChild(0).GetComponent<UILabel>().text = buttonText;
			}
			
			EventDelegate onClickEvent = new EventDelegate(this, "ButtonPressedMysteryBox");
			onClickEvent.parameters[0].value = buttonIndex;
			EventDelegate.Set(button.onClick, onClickEvent);
		}


		public void ButtonPressedMysteryBox (int buttonIndex)
		{
			// No isHiding check and no hide here, so repeated presses each reach the callback.
			if (buttonCallbackMethod != null)
			{
				buttonCallbackMethod(buttonIndex);
			}
		}


		public void MadLevelEnabled(bool isEnabled)
		{
			try{
				// FindObjectOfType searches the loaded scenes; if no MadPanel exists, it returns
				// null and the exception is swallowed, so the call does nothing. If the panel is
				// found but the drag component is not, the panel is still updated.
				MadLevelManager.MadPanel madPanel = GameObject.FindObjectOfType<MadLevelManager.MadPanel>();
				// ignoreInput is the inverse of isEnabled, so it is true while a popup is up.
				madPanel.ignoreInput = !isEnabled;
				MadLevelManager.MadDragStopDraggable madDrag = GameObject.FindObjectOfType<MadLevelManager.MadDragStopDraggable>();
				madDrag.enabled = isEnabled;
			}
			catch{}

		}
    }
}
