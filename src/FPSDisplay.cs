/*
 * Draws a smoothed frame time and frame rate in the top-left corner using IMGUI.
 */
using UnityEngine;
using TMPro;

public class FPSDisplay : MonoBehaviour
{
	private float deltaTime = 0.0f;
	
	private void Update()
	{
		// Moves 10% of the way toward each frame's delta, an exponential moving average.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}
	
	private void OnGUI()
	{
		int w = Screen.width, h = Screen.height;
		
		GUIStyle style = new GUIStyle();

		Rect rect = new Rect(0, 0, 20, 20);
		style.alignment = TextAnchor.UpperLeft;
		// 2% of screen height in integer maths: a height of 1080 gives 21.
		style.fontSize = h * 2 / 100;
		style.normal.textColor = new Color (0.0f, 0.0f, 0.5f, 1.0f);
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		GUI.Label(rect, text, style);
	}
}
