/*
 * Fills a UILabel with a message looked up by enum name, polling once per frame until the lookup
 * returns non-empty text. m_CommonMessage chooses between the common and game message tables. The
 * name must match an enum member exactly, case included, or Enum.Parse throws and the coroutine
 * stops.
 */
using UnityEngine;
using System.Collections;
using System;

public class MessageHelper : MonoBehaviour {

	[SerializeField] string m_Mesage_ID;
	[SerializeField] bool m_CommonMessage = false;

	private bool m_Complete = false;

	// Use this for initialization
	IEnumerator Start () {

		while(!m_Complete)
		{
			UILabel label = gameObject.GetComponent<UILabel> ();
			if(label!= null)
			{
				if(m_CommonMessage)
				{
					Message.Common_msg id = (Message.Common_msg)Enum.Parse(typeof(Message.Common_msg), m_Mesage_ID, false);
					string ret = App.UI.GetCommonMessage(id);
					if(!string.IsNullOrEmpty(ret))
					{
						label.text = ret;
						m_Complete = true;
					}
				}
				else
				{
					Message.Game_msg id = (Message.Game_msg)Enum.Parse(typeof(Message.Game_msg), m_Mesage_ID, false);
					string ret = App.UI.GetGameMessage(id);
					if(!string.IsNullOrEmpty(ret))
					{
						label.text = ret;
						m_Complete = true;
					}
				}
			}
			
			yield return null;
		}
	}
}
