/*
 * Plain data holders for leaderboard and challenge features. EndlessPlayer describes a player and
 * caches a profile photo on disk, GCChallenge records a challenge together with its score, and
 * GCScore holds one leaderboard entry that can be filled from a GPScore. EndlessPlayer derives its
 * photo path from PlayerId on first use, and LoadPhoto turns that file into a texture.
 */
using System;
using System.IO;
using UnityEngine;

namespace CytaVan.Domain
{
	public class EndlessPlayer : DomainObject
	{
		public string PlayerId;
		public string Alias;
		public string DisplayName;
		public bool IsFriend;
		public bool HasProfilePhoto;
		public Texture2D ProfilePhoto;
		public string ProfilePhotoPath;

		GCScore _score;
		/// <summary>
		/// Created on first read, so this returns null only if null was assigned.
		/// </summary>
		public GCScore Score { 
			get { 
				if (_score == null)
					_score = new GCScore (); 
				return _score;
			} 
			set {
				_score = value;
			}
		}

		/// <summary>
		/// Separate from the HasProfilePhoto field. On first use it fills ProfilePhotoPath under
		/// persistentDataPath from PlayerId with colons removed, so "g:42" becomes "g42.png".
		/// </summary>
		public bool hasProfilePhoto {
			get {
				if (string.IsNullOrEmpty (ProfilePhotoPath)) {
					ProfilePhotoPath = Path.Combine (Application.persistentDataPath, string.Format ("{0}.png", PlayerId).Replace (":", string.Empty));
				}
				return File.Exists (ProfilePhotoPath);
			}
		}

		/// <summary>
		/// The 1x1 texture is a placeholder that LoadImage resizes; if decoding fails, ProfilePhoto
		/// keeps its previous value.
		/// </summary>
		public void LoadPhoto ()
		{
			if (!hasProfilePhoto)
				return;
			byte[] data = File.ReadAllBytes (ProfilePhotoPath);
			Texture2D tmp = new Texture2D (1, 1);
			if (!tmp.LoadImage (data))
				return;
			ProfilePhoto = tmp;
		}
	}

	public class GCChallenge : DomainObject
	{
		public string IssuingPlayerID;
		
		public string ReceivingPlayerID;
		
		public GCChallengeState State;
		
		public DateTime IssueDate;
		
		public DateTime CompletionDate;
		
		public string Message;
		
		public uint Hash;
		
		public GCScore Score;

        string toString;

		public GCChallenge ()
		{
			Score = new GCScore ();
		}


		public override string ToString ()
		{
			return toString;
		}
	}

	public class GCScore : DomainObject
	{
		public string Category;
		public float Value;
		public ulong Context;
		public DateTime Date;
		public string PlayerId;
		public int Rank;
		public bool IsFriend;
        public string Alias;
        public int MaxRange;

        public GCScore()
        {

        }

		/// <summary>
		/// Copies only the player ID, rank, score and leaderboard ID; every other field keeps its
		/// default.
		/// </summary>
		public GCScore (GPScore score)
		{
			PlayerId = score.playerId;
			Rank = score.rank;
			Value = score.score;
			Category = score.leaderboardId;
		}

		/// <summary>
		/// Convert.ToInt32 rounds half to even, so 2.5 shows "2" and 3.7 shows "4"; a value outside
		/// the int range throws.
		/// </summary>
		public string FormattedValue {
			get {
				return string.Format ("{0}", 
					System.Convert.ToInt32 (Value));
			}
		}

		public override string ToString ()
		{
			return string.Format ("[EndlessScore: PlayerId={0}, Rank={1}, Value={2}, Category = {3}]", 
				PlayerId, Rank, Value, Category);
		}
	}

}
