/*
 * Drives a reusable question dialog found by its scene path. AskQuestion shows it with the prompt
 * and button texts and stores the callbacks. The OK and Cancel handlers hide the panel first and
 * then call the stored callback if one is set. The panel and its btnMsgBoxOk and btnMsgBoxCancel
 * children must exist when the object is constructed.
 */
using UnityEngine;

public class ScQuestionBox 
{
	public 	MessageBoxDelegate 									MessageBoxCancelCallback;
	public	MessageBoxDelegate									MessageBoxOkCallback;
	private	GameObject 											panelQuestionBox;
	private GameObject 											ok_button;
	private GameObject 											cancel_button;

	private Vector3												ok_initial_position;
	private Vector3												cancel_initial_position;

	public string	panel_path;
	
	/// <summary>
	/// Records the buttons' layout positions so the two-button style can restore them after the
	/// one-button style has centered OK.
	/// </summary>
	public ScQuestionBox(string path)
	{
		panel_path=path;
		panelQuestionBox = GameObject.Find(path);
		
		ok_button	=GameObject.Find(panel_path+"/btnMsgBoxOk");
		cancel_button=GameObject.Find(panel_path+"/btnMsgBoxCancel");
		
		ok_initial_position=ok_button.transform.localPosition;
		cancel_initial_position=cancel_button.transform.localPosition;
	}

	public void OnClickMsgBoxOk()
	{
		AskQuestionSuspend();
		if(MessageBoxOkCallback!=null)
		{
			MessageBoxOkCallback();
		}
	}
	
	public void OnClickMsgBoxCancel()
	{
		AskQuestionSuspend();
		if(MessageBoxCancelCallback!=null)
		{
			MessageBoxCancelCallback();
		}
	}
	
	public void AskQuestionSuspend()
	{
		NGUITools.SetActive(panelQuestionBox,false);
	}

	/// <summary>
	/// Passing show as false only hides the panel and keeps the earlier texts and callbacks.
	/// </summary>
	public void AskQuestion(bool show, string str, string buttonOk, string buttonNo,
		                    MessageBoxDelegate callback_ok=null,MessageBoxDelegate callback_cancel=null,
		                    E_QUESTION_BOX_BUTTON_STYLE style=E_QUESTION_BOX_BUTTON_STYLE.OK_CANCEL)
	{

		NGUITools.SetActive(panelQuestionBox, show);
		if(show == false)
		{
			return;
		}

		UILabel label=GameObject.Find(panel_path + "/lbPrompt").GetComponent<UILabel>();
		label.text= str;
		
		label=GameObject.Find(panel_path + "/btnMsgBoxOk/lbMsgBoxOk").GetComponent<UILabel>();
		label.text=  buttonOk;
		
		label=cancel_button.transform.Find("lbMsgBoxCancel").GetComponent<UILabel>();
		label.text=buttonNo;

		if(style==E_QUESTION_BOX_BUTTON_STYLE.OK_CANCEL)
		{
			NGUITools.SetActive(ok_button,true);
			NGUITools.SetActive(cancel_button,true);
			ok_button.transform.localPosition=ok_initial_position;
			cancel_button.transform.localPosition=cancel_initial_position;
		}
		else if(style==E_QUESTION_BOX_BUTTON_STYLE.OK)
		{
			NGUITools.SetActive(ok_button,true);
			NGUITools.SetActive(cancel_button,false);
									
			Vector3 pos=ok_initial_position;
			pos.x=0f;
			ok_button.transform.localPosition=pos;
		}




		// Both callbacks are replaced on every shown call, so a null argument clears an earlier
		// callback.
		MessageBoxOkCallback=callback_ok;
		MessageBoxCancelCallback=callback_cancel;
	}
	    
	
}
