/*
 * Splits the span between its first two children into Count equal lanes and stores the centre y of
 * each lane, then destroys those two marker children.
 */
using UnityEngine;

namespace MiniGames.BalloonRush.Map
{
	public class LevelLinesHolder : MonoBehaviour 
	{
		public int Count = 4;
		[HideInInspector]
		public float LineHeight;
		[HideInInspector]
		public float[] LinesCoords;
		
		void Start () 
		{
			var mTransform = transform;
			
			LinesCoords = new float[Count];
			
			float first = mTransform.GetChild(0).localPosition.y;
			float last = mTransform.GetChild(1).localPosition.y;
			float height = first - last;
			LineHeight = height / Count;
			
			for(int i = 0; i < Count; i++)
			{
				// Top 4, bottom -4 and Count 4 give LineHeight 2 and centres -3, -1, 1, 3.
				LinesCoords[i] = last + LineHeight / 2 + LineHeight * i;
			}
			
			Destroy((mTransform.GetChild(0) as Transform).gameObject, 0.4f);
			Destroy((mTransform.GetChild(1) as Transform).gameObject, 0.5f);
		}
	}

    
} 
