/*
 * Builds a floating amount out of sprite glyphs beside this object. The text is the amount,
 * followed by '+' and the award when the award is non-zero. Each character becomes a child sprite
 * under a new root, after a leading sign glyph at x 0. The root then gets the pop-up animator
 * controller and Destroyer_U3D, is shrunk by 0.37 in x and y, and is placed 0.15 up and nearer,
 * shifted left by 0.1 per pair of characters.
 */
using UnityEngine;
using System.Globalization;

public class PopUpPoints : MonoBehaviour {
	private const string NUM_SPRITE_PATH = "Sprites/_UI/numeric_{0}";
	
	private const string NUM_SPRITE_NAME = "numeric_";

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// isMySlef: 自己赢钱时候的金钱显示还是其他人赢钱时候的显示，其他人赢钱的时候要对图片
	/// 进行一定的缩放
	/// </summary>
	public void PointsDisplay(float money, bool isMySlef, float fAwardmoney = 0)
	{
		GameObject objRoot;
		GameObject objChild;
		SpriteRenderer sr;
		
		int iLen = 0;
		
		// Going through decimal keeps the text in positional digits with no exponent form, and the
		// invariant culture fixes '.' as the separator.
		string strMoney = ((decimal)money).ToString(CultureInfo.InvariantCulture);
		
		if( fAwardmoney != 0 )
		{
			strMoney += "+" + ((decimal)fAwardmoney).ToString(CultureInfo.InvariantCulture);
		}
		
		iLen = strMoney.Length;
		
		objRoot = new GameObject();
		objRoot.name = "popUpPoints";
		objRoot.layer = LayerMask.NameToLayer("Default");

		Sprite[] sprites;
		Sprite spMinus;
		
		// 数据总值
		if (isMySlef)
		{
			// 自己赢钱时候的显示
			sprites = Resources.LoadAll<Sprite>("Sprites/_UI/numeric");
			spMinus = Resources.Load<Sprite>("Sprites/_UI/word_jackpot+");
		}
		else
		{
			// 其他人赢钱时候的显示
			sprites = Resources.LoadAll<Sprite>("Sprites/_UI/sliver_numeric");
			spMinus = sprites[12];
		}
		
		objChild = NGUITools.AddChild(objRoot);

			objChild.name = NUM_SPRITE_NAME + 0;
		// The leading glyph is scaled like the digits: full size for the player's own wins, 0.7
		// otherwise.
		objChild.transform.localScale = isMySlef ? Vector3.one : new Vector3(0.7f, 0.7f, 0.7f);

		sr = objChild.AddComponent<SpriteRenderer>();
		sr.sprite = spMinus;
		sr.sortingLayerName = "Default";
		
		bool isPoint = false;
		bool isUI = false;
		float posX = 0f;
		
		for(int i = 0; i < iLen; i++)
		{
			int idx = 0;
			
			isPoint = false;
			isUI = false;
			
			if(strMoney[i].CompareTo( '.' ) == 0 )
			{
				idx = 11;
				
				isPoint = true;
			}	
				
			else if(strMoney[i].CompareTo('+') == 0 || strMoney[i] == '-')
			{
				isUI = true;
			}
			else
			{
				isUI = false;
				isPoint = false;
				
				// The amount text holds only digits, '.', '+' and '-', so only digits reach here
				// and map into the sprite sheet.
				idx = strMoney[i] - '0';
			}
			
			objChild = NGUITools.AddChild(objRoot);
			
			if(isMySlef)
			{
				objChild.transform.localScale = Vector3.one;
			}
			else
			{
				objChild.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			}
			
			objChild.name = NUM_SPRITE_NAME + (i + 1);

			// Each glyph sits one step right of the previous glyph, 0.33 per place, or
			// 0.25 for a point.
			posX += isPoint ? 0.25f : 0.33f;
			objChild.transform.localPosition = new Vector3(posX,0,0);
			
			sr = objChild.AddComponent<SpriteRenderer>();
			
			// '+' and '-' both reuse the leading sign glyph.
			sr.sprite = isUI ? spMinus : sprites[idx];
			sr.sortingLayerName = "Default";
			sr.sortingOrder = 0;
		}
		
		Animator animator = objRoot.AddComponent<Animator>();
		
		animator.runtimeAnimatorController = Instantiate(Resources.Load("Animation/Controllers/PopUp_points")) as RuntimeAnimatorController;
		
		objRoot.AddComponent<Destroyer_U3D>();
		
		// Integer division: "12.5+3" has 6 characters and gives -0.3, and 7 characters also give
		// -0.3.
		float moveX = (float)((iLen / 2) * -0.1);
		
		objRoot.transform.localScale -= new Vector3(0.37f, 0.37f, 0);
		objRoot.transform.position = gameObject.transform.position + new Vector3(moveX, 0.15f, -0.15f);
	}
}
