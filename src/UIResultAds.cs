/*
 * Fetches a JSON list of recommended apps from the API and builds up to m_ShowCount icon buttons
 * from it, each loaded by its own coroutine. requestJSON stores each ad's url and title in
 * parallel lists at the same index it passes to requestImage, which names the button with
 * ICON_PREFIX plus that index. OnButtonPressed parses the index back out of the clicked button's
 * name to open the url and track the title.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class UIResultAds : MonoBehaviour
{
	private static readonly string ICON_PREFIX = "AdsIcon_";

	private string m_url = null;
	/// <summary>
	/// Set once a non-empty response arrives; Start skips the request when it is already set.
	/// </summary>
	private bool m_requested = false;
	[SerializeField] private GameObject m_LinkButtonPrefab = null;
	[SerializeField] private Vector2 m_IconSize;
	[SerializeField] private int m_ShowCount = 3;
	private Transform m_SpriteBg;
	private Shader m_IconShader;

	private List<string> m_urlList = new List<string>();
	private List<string> m_titleList = new List<string>();

	void Start()
	{
		if (m_requested)
		{
			return;
		}
		m_SpriteBg = transform.FindChild("Sprite (BackGround)");
		m_IconShader = Shader.Find("Unlit/Transparent Colored");
		StartCoroutine(requestJSON());
	}

	IEnumerator requestJSON()
	{
		m_url = Property.ApiUrl + "ads/recommendations?app=" + Property.BundleIdentifier + "&market=" + GameControllerBase.MarketName() + "&version=2&lang=" + ApplicationManager.CurrentLangQuery;
		WWW www = new WWW(m_url);
		yield return www;
		if (!string.IsNullOrEmpty(www.text))
		{
			m_requested = true;
			var jsonData = (IDictionary)Json.Deserialize(www.text);
			
			if (jsonData["ads"] != null)
			{
				int index = 0;

				var ads = (IList)jsonData["ads"];
				foreach (IDictionary ad in ads)
				{
					m_urlList.Add((string)ad["url"]);
					m_titleList.Add((string)ad["title"]);

					StartCoroutine(requestImage((string)ad["icon"], (string)ad["title"], index, true));
					index++;

					// Stops after m_ShowCount ads, so with 3 any fourth ad is neither stored nor
					// shown. A count of 0 or less never equals index after the increment, so then
					// every ad is used.
					if (m_ShowCount == index) break;
				}
			}
		}

		// On any request error the whole ad panel is hidden.
		if (!string.IsNullOrEmpty(www.error))
		{
			transform.gameObject.SetActive(false);
		}

		www.Dispose();
	}

	IEnumerator requestImage(string iconurl, string title, int index, bool isNew)
	{
		WWW www = new WWW(iconurl);
		yield return www;
		Texture2D tex = www.texture;
		if (tex != null)
		{
			// nonexsisting image
			if (tex.width == 8 && tex.height == 8)
			{
				www.Dispose();
				yield break;
			}

			// making button icon
			GameObject button = Instantiate(m_LinkButtonPrefab) as GameObject;
			Transform trans = button.transform;
			trans.parent = transform;
			trans.name = ICON_PREFIX + index;
			trans.localScale = m_IconSize;
			// Icons are spread evenly over the background width: with width 300 and m_ShowCount 3,
			// indexes 0, 1 and 2 land at x -75, 0 and 75.
			trans.localPosition = new Vector3((m_SpriteBg.localScale.x * -0.5f) + ((index + 1) * m_SpriteBg.localScale.x / (m_ShowCount + 1)), 0f, -1f);

			// attach texture
			Material material = new Material(m_IconShader);
			material.mainTexture = tex;
			button.GetComponent<UITexture>().material = material;
			button.GetComponentInChildren<TextMesh>().text = title;
			
			// Icon scale effect
			TweenScale tweenScale = button.GetComponent<TweenScale>();
			tweenScale.duration = 1.0f;
			tweenScale.from = m_IconSize;
			tweenScale.to = m_IconSize * 1.05f;
			tweenScale.Play(true);
			
			// button event
			UIButtonMessage buttonMessage = button.GetComponent<UIButtonMessage>();
			if (buttonMessage != null)
			{
				// Clicks on the icon are routed to this object.
				buttonMessage.target = base.gameObject;
				buttonMessage.trigger = UIButtonMessage.Trigger.OnClick;
			}
		}

		www.Dispose();
	}

	public void OnButtonPressed(GameObject Icon)
	{
		// Removing the prefix from a name such as AdsIcon_2 leaves 2, the index into both lists.
		var index = int.Parse(Icon.name.Replace(ICON_PREFIX, string.Empty));
		Application.OpenURL(m_urlList[index]);
		Native.TrackPageView("/result_ad/" + m_titleList[index]);
	}
}
