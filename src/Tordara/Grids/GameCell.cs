/*
 * Grid cell whose sprite frame is chosen from its health each frame. takeDamage and healDamage
 * move health one step per call, with healing capped at 9. A heart cell reaching 0 broadcasts
 * defeatEvent, while any other cell is marked dead and then hidden with its collider off. Property
 * setters refresh the SpriteCell presentation, whose override remembers the first sprite it sees.
 */
using UnityEngine;

using Gamelogic.Grids;

namespace Tordara.Grids {
	public class GameCell : SpriteCell {
		
		protected enum Hexes { Empty, Damage1, Damage2, Damage3, Damage4, Damage5, Full1, Full2, Full3};
		
		private int _health = 6;
		private bool _full = true;
		private bool _empty = false;
		private bool _touched = false;
		private bool _protected = false;
		private Sprite originalSprite;
		private bool _dead = false;
		private int _maxHealth = 9;

		public static Color getHexHeartColor() { 
 			return new Color(0.99607843f,0.31764707f,0.42745098f); }
		public static Color getHexColor() { 
			return new Color(0.54117647f,0.97647059f,0.82352941f);
		}
		public static Color getHexEmptyColor() { 
			return new Color(0.51372549f,0.63137255f,0.63921569f);
		}
		
		public static Color getHexCollectorColor() { 
			return new Color(0.54117647f,0.97647059f,0.82352941f);
		}
		
		public int Health {
			get { return _health; }
			set { _health = value; __UpdatePresentation(true); }
		}
		
		public bool Full {
			get { return _full; }
			set { _full = value; __UpdatePresentation(true); }
		}
		
		public bool Empty {
			get { return _empty; }
			set { _empty = value; __UpdatePresentation(true); }
		}
		public bool Touched {
			get { return _touched; }
			set { _touched = value; __UpdatePresentation(true); }
		}
		public bool Protected {
			get { return _protected; }
			set { _protected = value; __UpdatePresentation(true); }
		}
		
		public bool Dead {
			get { return _dead; }
			set { _dead = value; __UpdatePresentation(true); }
		}
		
		public void takeDamage(int damage) {
			Full     = false;
			// The damage argument is not read; each call lowers health by exactly one, e.g. two
			// hits from 6 leave 4, which shows as Damage2. A heart broadcasts again on every hit
			// once it is at 0 or below.
			this.Health--;
			if(this.Health <= 0) {
				if(tag == "HexHeart") {
					Messenger.Broadcast("defeatEvent");
				} else {
					// Set through the field, not the Dead property, so no presentation refresh
					// runs; Update hides the cell on its next frame.
					_dead = true;
				}
			}
		}
		
		public void healDamage(int heal) {
			Full = true;
			if(this.Health < _maxHealth) {
				this.Health++;
			}
		}
		
		public virtual void OnDoubleClick() {}

		public override void __UpdatePresentation (bool forceUpdate)
		{

			if(!originalSprite) {
				originalSprite = SpriteRenderer.sprite;
			}
			
			base.__UpdatePresentation(forceUpdate);
		}

		protected virtual void Update () {
			// Lower health shows a higher Damage frame: 5 to 1 map to Damage1 to Damage5, 6 maps
			// to Empty, 7 to 9 map to Full1 to Full3, and 0 or less falls back to Empty.
			switch(_health) {
				case 1:
					FrameIndex = (int)Hexes.Damage5;
					break;
				case 2:
					FrameIndex = (int)Hexes.Damage4;
					break;
				case 3:
					FrameIndex = (int)Hexes.Damage3;
					break;
				case 4:
					FrameIndex = (int)Hexes.Damage2;
					break;
				case 5:
					FrameIndex = (int)Hexes.Damage1;
					break;
				case 6:
					FrameIndex = (int)Hexes.Empty;
					break;
				case 7:
					FrameIndex = (int)Hexes.Full1;
					break;
				case 8:
					FrameIndex = (int)Hexes.Full2;
					break;	
				case 9:
					FrameIndex = (int)Hexes.Full3;
					break;
				default:
					FrameIndex = (int)Hexes.Empty;
					break;
			}

			if(_dead) {
				SpriteRenderer.enabled = false;
				GetComponent<SphereCollider>().enabled = false;
			}

		}
		
		void OnGUI() {
		}
	}
}
