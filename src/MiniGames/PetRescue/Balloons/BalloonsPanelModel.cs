/*
 * Holds the four balloon counts, and each setter calls CommitAndNotify. ChangeBaloonCount adds a
 * signed delta and saves the result to PlayerPrefs under the keys the controller reads on start.
 * GetBalloonsCout reads one colour back.
 */
using UnityEngine;
using CytaVan.Core.MVC;

namespace MiniGames.PetRescue.Balloons
{
	public class BalloonsPanelModel : BaseModel 
	{
		
		private int _baloonsCountRed;
		private int _baloonsCountBlue;
		private int _baloonsCountGreen;
		private int _baloonsCountYellow;

		public int BaloonsCountRed{
			get{ 
				return _baloonsCountRed;
			}
			
			set{ 
				_baloonsCountRed = value;
				CommitAndNotify();
			}
			
		}
		
		public int BaloonsCountBlue{
			get{ 
				return _baloonsCountBlue;
			}
			
			set{ 
				_baloonsCountBlue = value;
				CommitAndNotify();
			}
		}
		
		public int BaloonsCountGreen{
			get{ 
				return _baloonsCountGreen;
			}
			
			set{ 
				_baloonsCountGreen = value;
				CommitAndNotify();
			}
		}
		
		public int BaloonsCountYellow{
			get{ 
				return _baloonsCountYellow;
			}
			
			set{ 
				_baloonsCountYellow = value;
				CommitAndNotify();
			}
		}
		
		/// <summary>
		/// E.g. blue at 5 with value -1 stores 4; there is no lower bound, so callers check the
		/// count first.
		/// </summary>
		public void ChangeBaloonCount(ColorEnum color, int value)
		{
			switch(color)
			{
			
			case ColorEnum.BLUE :
				// The += goes through the setter, so the notify happens before the save.
				BaloonsCountBlue += value;
				PlayerPrefs.SetInt("BALLOONS_BLUE_COUNT", BaloonsCountBlue);
				break;
				
			case ColorEnum.RED :
				BaloonsCountRed += value;
				PlayerPrefs.SetInt("BALLOONS_RED_COUNT", BaloonsCountRed);
				break;
				
			case ColorEnum.GREEN :
				BaloonsCountGreen += value;
				PlayerPrefs.SetInt("BALLOONS_GREEN_COUNT", BaloonsCountGreen);
				break;
				
			case ColorEnum.YELLOW :
				BaloonsCountYellow += value;
				PlayerPrefs.SetInt("BALLOONS_YELLOW_COUNT", BaloonsCountYellow);
				break;
				
			// MULTI changes all four colours, so CommitAndNotify runs four times before the saves.
			case ColorEnum.MULTI :
				BaloonsCountBlue += value;
				BaloonsCountRed += value;
				BaloonsCountGreen += value;
				BaloonsCountYellow += value;
				
				PlayerPrefs.SetInt("BALLOONS_BLUE_COUNT", BaloonsCountBlue);
				PlayerPrefs.SetInt("BALLOONS_RED_COUNT", BaloonsCountRed);
				PlayerPrefs.SetInt("BALLOONS_GREEN_COUNT", BaloonsCountGreen);
				PlayerPrefs.SetInt("BALLOONS_YELLOW_COUNT", BaloonsCountYellow);
			break;
			}
		}
		
		public int GetBalloonsCout(ColorEnum color)
		{
			switch(color)
			{
			
			case ColorEnum.BLUE :
				return BaloonsCountBlue;
				
			case ColorEnum.RED :
				return BaloonsCountRed;
				
			case ColorEnum.GREEN :
				return BaloonsCountGreen;
				
			case ColorEnum.YELLOW :
				return BaloonsCountYellow;
				
			// MULTI and any other value give -1, which fails the controller's > 0 check.
			default :
				return -1;					
			}
		}
	}
}
