/*
 * Board cell model and view for the mini-game grid. CellModel holds a cell's column, row and
 * lifecycle flags and publishes every change through CommitAndNotify. CellView reacts to those
 * flags by sending messages to its own GameObject.
 */
namespace MiniGames {
	using UnityEngine;
	
	using Zendanor;
	using CytaVan.Core.MVC;
	
	public class CellController<T1, T2> : BaseController<T1, T2> where T1 : CellView<T2> where T2 : CellModel {
	}
	
	public class CellModel : BaseModel {
		public static int ActiveThreshold = 6;

		public bool IsActive;
		public bool WasMoved;

		private bool _collapsing;
		private bool _destroying;

		private Transform _transform;
	

		/// <summary>
		/// IsActive starts true for rows from ActiveThreshold (6) upward.
		/// </summary>
		public CellModel(int column, int row) {
			_column = column;
			_row = row;
			IsActive = row >= ActiveThreshold;
			
			if (_destroying) {
				_transform = null;
			}
		}
		
		public override string ToString() {
			return string.Format ("[CellModel: Column={1}, Row={2}, Collapsing={3}]", Transform, Column, Row, Collapsing);
		}

		public void OnPlaced() {
			WasMoved = false;
		}

		
		private int _column = -1;

		public int Column {
			get {
				return _column;
			}
			set {
					
				// Once a cell is collapsing, its column and row are frozen and writes are ignored.
				if (_collapsing) {
					return;
				}
				_column = value;
				CommitAndNotify();
			}
		}
		
		private int _row = -1;
	
		public int Row {
			get {
				return _row;
			}
			set {
					
				if (_collapsing) {
					return;
				}
				// Only a real row change marks the cell as moved and notifies. IsActive is
				// recomputed here as row above 7, so a cell moved to row 6 or 7 becomes inactive.
				if (_row != value) {
					_row = value;
					IsActive = _row > 7;
					WasMoved = true;
					CommitAndNotify();
				}
			}
		}

		public bool Collapsing {
			get {
				return _collapsing;
			}
			set {
				_collapsing = value;
				CommitAndNotify();
			}
		}
		
		public bool Destroying {
			get {
				return _destroying;
			}
			set {
				_destroying = value;
				CommitAndNotify();
			}
		}


		public Transform Transform {
			get {
				return _transform;
			}
			set {
				// Set once: later assignments are ignored until WipeTransform clears it.
				if (Transform == null) {
					_transform = value;
				}
			}
		}
		
		public void WipeTransform() {
			_transform = null;
		}
		
		
	}
	
	public class CellView<T> : BaseView<T> where T : CellModel {
		
		[SerializeField] protected tk2dSprite sprite;
		[SerializeField] protected tk2dTextMesh spriteText;
		
		protected override void OnApplyModel(T model) {
			// Destroying takes priority over Collapsing; DontRequireReceiver means nothing happens
			// if no component handles the message.
			if (model.Destroying) {
				gameObject.SendMessage("Despawn", SendMessageOptions.DontRequireReceiver);
				return;
			}
			
			if (model.Collapsing) {
				gameObject.SendMessage("OnCollapse", SendMessageOptions.DontRequireReceiver);
				return;
			}
		}
	}
	
}
