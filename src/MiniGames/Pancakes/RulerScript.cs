/*
 * Draws a ruler whose tiled sprite grows with the tower height in sm. SetLength stretches the
 * sprite, moves the end marker and rebuilds one label per full 10 sm. Start must run first,
 * because it creates the label list and saves the marker's start position.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MiniGames.Pancakes
{
	public class RulerScript : MonoBehaviour {
		
		private float LENGTH_SCALE;

		/// <summary>
		/// Integer division: 120 pixels per 10 sm.
		/// </summary>
		private float DECIMAL_LENGTH_PX = 480 / 4;
		
		[SerializeField]
		tk2dTiledSprite sprite;
		
		[SerializeField]
		tk2dTextMesh textDec;
		
		[SerializeField]
		Transform EndHandler;
		
		private float Length
		{
			set
			{
				Vector2 dims = sprite.dimensions;
				dims.y = value;
				sprite.dimensions = dims;
				
				EndHandler.localPosition = EndHandlerPosition + (Vector3.down * value / DECIMAL_LENGTH_PX) *((float)7.1/(float)6);
			}
		}
		
		[SerializeField]
		tk2dTextMesh textMeters;
		
		List<tk2dTextMesh> labels;
		
		Vector3 EndHandlerPosition;
		Transform t;
		
		void Start()
		{
			t = transform;
			LENGTH_SCALE = sprite.scale.y;
			textDec.gameObject.SetActive(false);
			textMeters.gameObject.SetActive(false);
			
			EndHandlerPosition = EndHandler.localPosition;
			
			labels = new List<tk2dTextMesh>();
			
			SetLength(0);
		}
		
		public void SetLength(int sm)
		{
			// E.g. sm = 25 gives a length of 300 px, offset 5 and two labels.
			Length = DECIMAL_LENGTH_PX  * sm / 10f;
			
			int offset = sm % 10;
			
			SetLabels(sm/10, offset);
		}
		
		private void SetLabels(int newLength, int offset)
		{
			labels.ForEach((tk2dTextMesh t) => {
				Destroy(t.gameObject);
				
			});
			labels.Clear();
			
			for(int i = 0; i < newLength; ++i)
			{
				tk2dTextMesh prefab = textDec;
				
				int val = newLength - i;
				
				
				// Every tenth label (each 100 sm) uses the meters mesh showing val/10; the others
				// show their tens, e.g. val 2 shows "20".
				if(val % 10 == 0)
				{
					val /= 10;
					prefab = textMeters;
				}
				else
				{
					val = (val % 10 ) * 10;
				}
				
				int j = labels.Count;
					
				GameObject go = Instantiate(prefab.gameObject) as GameObject;
				
				go.transform.parent = this.t;
				
				// Labels step downward from a partial offset: with offset 5 they sit at 0.5 and
				// 1.5 steps of 120 px × sprite scale.
				go.transform.localPosition = new Vector3(0,
						-((float)offset / 10 + (float)j) * DECIMAL_LENGTH_PX * LENGTH_SCALE
					, 0); 
				
				tk2dTextMesh tm = go.GetComponent<tk2dTextMesh>();
				
				tm.text = val.ToString();
				
				labels.Add(tm);
				
				go.SetActive(true);
			}
		}
		
	}
}
