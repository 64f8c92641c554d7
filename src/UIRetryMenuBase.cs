/*
 * Base for the result menus, giving them button wiring and shared fade transitions. Each OnPush
 * handler passes OnButtonPush a callback that messages GameControl that a fade starts, then fades
 * out. In the fade-out callback it reports completion, changes state where needed, fades in,
 * closes this menu and clears ButtonLock.
 */
using UnityEngine;

public class UIRetryMenuBase : UIController
{
	/// <summary>
	/// Read-only pair of a child path and a handler name, consumed by AttachEventToButtonMessage.
	/// </summary>
	protected struct ButtonCallbackInfo
	{
		private string m_ObjectName;
		private string m_FunctionName;

		public ButtonCallbackInfo(string obj_name, string func_name)
		{
			m_ObjectName = obj_name;
			m_FunctionName = func_name;
		}

		public string Object_Name { get { return m_ObjectName; } }
		public string Function_Name { get { return m_FunctionName; } }
	}

	protected void AttachEventToButtonMessage(ref ButtonCallbackInfo info)
	{
		AttachEventToButtonMessage(info.Object_Name, info.Function_Name);
	}

	/// <summary>
	/// A missing child or UIButtonMessage leaves the button unwired without error; otherwise clicks
	/// call event_func_name on this object.
	/// </summary>
	protected void AttachEventToButtonMessage(string button_name, string event_func_name)
	{
		Transform trans = this.transform.FindChild(button_name);

		if (trans == null)
		{
			return;
		}

		UIButtonMessage msg = trans.gameObject.GetComponent<UIButtonMessage>();

		if (msg == null)
		{
			return;
		}

		msg.target = base.gameObject;
		msg.functionName = event_func_name;
	}

	protected virtual void OnPushReturnTitle()
	{
		OnButtonPush (
			delegate() {
				App.GameControl.SendMessage("OnRequestTitleFadeStart");
				
				App.UI.FadeOut(
					// FadeOutEndCallback
					delegate() {
					App.GameControl.SendMessage("OnCompleteTitleFadeOut");
					
					// The state changes while the screen is dark, before the fade-in and Close.
					App.State.Change(ApplicationManager.STATE.MENU);
					App.UI.FadeIn(null, 1.0f);
					this.Close();
					this.ButtonLock = false;
				}, 1.0f);
			}
			);
	}


	protected virtual void OnPushReturnRobby()
	{
		OnButtonPush (
			delegate() {
				App.GameControl.SendMessage("OnRequestRobbyFadeStart");
				
				App.UI.FadeOut(
					// FadeOutEndCallback
						delegate() {
						App.GameControl.SendMessage("OnCompleteRobbyFadeOut");
						
						App.State.Change(ApplicationManager.STATE.ROBBY);
						App.UI.FadeIn(null, 1.0f);
						this.Close();
						this.ButtonLock = false;
					}, 1.0f);
			}
		);
	}

	protected virtual void OnPushStageSelect()
	{
		OnButtonPush (
			delegate() {
				App.GameControl.SendMessage("OnRequestStageSelectFadeStart");
				
				App.UI.FadeOut(
					// FadeOutEndCallback
						delegate() {
						
						App.GameControl.SendMessage("OnCompleteStageSelectFadeOut");
						
						// Unlike the title path, this one changes to the GAME state.
						App.State.Change(ApplicationManager.STATE.GAME);
						App.UI.FadeIn(null, 1.0f);
						this.Close();
					
						this.ButtonLock = false;
					}
					, 1.0f
				);
			}
		);
	}
	
	protected virtual void OnPushRetry()
	{
		OnButtonPush (
			delegate() {
				App.GameControl.SendMessage("OnRequestRetryFadeStart");
				
				App.UI.FadeOut(
					// FadeOutEndCallback
					delegate() {
					
					App.GameControl.SendMessage("OnCompleteRetryFadeOut");
					
					// No state changes here; completion of the fade-in is reported as
					// OnCompleteRetryFadeIn, and UIResultClear adds its own state change on top.
					App.UI.FadeIn(
						// FadeInEndCallback
						delegate() {
						App.GameControl.SendMessage("OnCompleteRetryFadeIn");
					}, 1.0f);
					
					this.Close();
					
					this.ButtonLock = false;
				}, 1.0f);
			}
		);
	}
}
