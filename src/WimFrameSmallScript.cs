/*
 * Writes text and font size into the TextMesh on ScoreText, after Start raises that object's
 * renderer sorting order.
 */
using UnityEngine;

public class WimFrameSmallScript : MonoBehaviour
{
	public GameObject ScoreText;
	// Use this for initialization
	void Start ()
	{
		if(ScoreText != null)
		{
			// Draws the text in front of lower-ordered renderers on the same sorting layer.
			ScoreText.GetComponent<MeshRenderer>().sortingOrder=103;	
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	public void SetScoreText(string Value)
	{
		if(ScoreText != null)
		{
			var textMesh=ScoreText.GetComponent<TextMesh>();
			textMesh.text=Value;
		}
	}
	public void SetFontSize(int FontSize)
	{
		if(ScoreText != null)
		{
			var textMesh=ScoreText.GetComponent<TextMesh>();
			textMesh.fontSize=FontSize;
		}
	}
}
