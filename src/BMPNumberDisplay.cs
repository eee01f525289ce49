/*
 * Draws a non-negative integer as a row of digit textures through GUI.Label. setNumber builds the
 * layout as a list of NumberCL rects, left-padding with the zero texture up to `letters` glyphs
 * and adding `space3` between groups of three. setPosition shifts that layout, and getWidth and
 * getHeight measure it. drawNumber renders it either scaled about the first glyph or with a
 * grow-then-shrink pulse. clearNumber empties the list and stops drawing.
 */
using System;
using UnityEngine;

[Serializable]
public class NumberCL
{
	public Rect position;
	public Texture2D texture;
}

[Serializable]
public class BMPNumberDisplay : MonoBehaviour
{
	public  Texture2D[] numbersTex;
	private int num;
	private UnityScript.Lang.Array numbers = new UnityScript.Lang.Array();
	
	public int letters;
	
	public float scale = 1;
	public float top;
	public float left;
	public float  xDisp;
	public float space3;
	
	
	private bool numberSet = false;
	
	
	private bool animate = false;
	public float scoreShowTime = 0.15f;
	public float scoreScale = 1.3f;
	
	private float scoreCurWidth;
	private float scoreCurHeight;
	
	private int signScore = 1;
	
	public void  setNumber (int num, bool anim){
		numberSet = true;
		animate = anim;
		signScore = 1;
		var pos = left;
		int iter = 0;
		int numDig;
		// Digit count from log10: 4567 gives about 3.66, plus 1, truncated to 4; zero and
		// negatives count as one digit.
		if (num > 0)
			numDig = (int)(Mathf.Log10 (num) + 1);
		else
			numDig = 1;
		
		numbers.clear();
		if (letters > numDig)
		{
			// Leading zero glyphs: with letters 6 and num 4567, two zero textures come first.
			for (int i = 0; i < letters - numDig; i ++)
			{
				var number =  new NumberCL();
				number.position = new Rect(pos, top, numbersTex[0].width, numbersTex[0].height);
				number.texture = numbersTex[0];
				numbers.Push(number);
				pos += numbersTex[0].width  - xDisp;
				iter++;
				// A group gap follows each glyph after which the remaining count is a multiple of
				// three. For 1234567 with no padding, 7 - 1 = 6 adds a gap after the first digit,
				// giving 1 234 567.
				if ((Math.Max(letters, numDig) - iter) % 3 == 0)
					pos += space3;
			}			
		}
		var cur = num;
		for (int i = (numDig - 1); i >= 0; i --)
		{
			// Digits are peeled from the most significant end: for 4567, place 1000 gives dig 4
			// and leaves 567. numbersTex is indexed by digit, so it needs entries 0 through 9.
			var  place = (int)Math.Pow (10, i);
			var dig = cur / place;
			cur = cur % place;
			var number =  new NumberCL();
			number.position = new Rect(pos, top, numbersTex[dig].width, numbersTex[dig].height);
			number.texture = numbersTex[dig];
			numbers.Push(number);
			pos += numbersTex[dig].width  - xDisp;	
			iter++;
			if ((Math.Max(letters, numDig) - iter) % 3 == 0)
					pos += space3;
		}	
	}
	
	public int getWidth ()
	{
		var width = 0;
		// Width runs from the first glyph's left edge to the last glyph's right edge, which needs
		// at least one glyph from setNumber since the last clearNumber.
		NumberCL first = (NumberCL)numbers[0];
		NumberCL last = (NumberCL)numbers[numbers.length - 1];
		
		width = (int)(last.position.x - first.position.x + last.position.width);
		return width;
	}
	
	public int getHeight ()
	{
		var height = 0;
		foreach (NumberCL number in numbers)
		{
			if (height < number.position.height)
			{
				height = (int)number.position.height;
			}
		}
		return height;
	}
	
	public void  clearNumber (){
		numbers.clear();
		numberSet = false;
	}
	
	public void setPosition (int x, int y)
	{
		// Offsets are truncated to whole pixels before every glyph rect is shifted by them.
		int deltaX = (int)(x - left);
		int deltaY = (int)(y - top);
		left = x;
		top = y;
		
		
		foreach (NumberCL n in numbers)
		{
			n.position.x += deltaX;
			n.position.y += deltaY;
		}
	}
	
	public void drawNumber () {
		GUIStyle s = new GUIStyle();
		GUIStyleState state = new GUIStyleState();
		if (numberSet)
		{
			if (animate)
			{
				foreach (NumberCL n in numbers)
				{
					// Each rect grows by texture size times (scoreScale - 1) per half of
					// scoreShowTime, so the pulse peaks at scoreShowTime/2. With 0.15 s and 1.3, a
					// 40 px glyph gains 12 px in 0.075 s. x and y stay fixed, so the glyphs grow
					// to the right and down.
					n.position.width += signScore*Time.deltaTime * n.texture.width * (scoreScale - 1)/(scoreShowTime/2);
					n.position.height += signScore*Time.deltaTime * n.texture.height * (scoreScale - 1)/(scoreShowTime/2);
					
					Debug.Log ("Animating score " + n.position.width + "  " + n.position.height);
					// Reaching the peak flips the shared signScore, so every later glyph in the
					// loop also starts shrinking.
					if (n.position.width >= n.texture.width * scoreScale || n.position.height >= n.texture.height * scoreScale)
					{
						signScore = -1;
						n.position.width = n.texture.width * scoreScale;
						n.position.height = n.texture.height * scoreScale;
					}
					// Once shrinking has reached natural size, the rect is snapped back to the
					// texture size and stays there on later frames.
					if (n.position.width <= n.texture.width || n.position.height <= n.texture.height)
						if (signScore == -1)
						{
							n.position.width = n.texture.width;
							n.position.height = n.texture.height;
						}
					
					
					state.background = n.texture;
					s.normal = state;
					GUI.Label(n.position, "", s);
				}
			}
			else
			{
				// The static path scales both size and offset about the first glyph's top-left
				// corner, so the whole number scales as one block anchored there.
				Rect first = ((NumberCL)numbers[0]).position;
				foreach (NumberCL n in numbers)
				{
					
					state.background = n.texture;
					s.normal = state;
					
					if (scale != 1)
					{
						Rect change = n.position;
						change.width *= scale;
						change.height *= scale;
						change.x = (change.x - first.x) * scale + first.x;
						change.y = (change.y - first.y) * scale + first.y;
						
						GUI.Label(change, "", s);
					}
					else
						GUI.Label(n.position, "", s);
				}
			}
		}
	}
	
	public void  Main (){
	}
}
