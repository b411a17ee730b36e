/*
 * Level-select cell whose GameObject name is its level number. It shows whether that level is done
 * and removes itself while the previous level is unfinished. On click it stores the level in
 * ApplicationModel and loads that level's scene.
 */
using UnityEngine;
using Gamelogic.Grids;

namespace Tordara.Grids {
	public class LevelCell : SpriteCell {
		
		private bool _levelComplete = false;
		
		public void Awake() {
			LevelComplete = ApplicationModel.isLevelComplete(getLevel());
			base.Awake();
		}

		public bool LevelComplete {
			get {
				return _levelComplete;
			}
			set {
				_levelComplete = value;
				UpdatePresentation();
			}
		}

		public int getLevel() {
			// The name must parse as an integer, or int.Parse throws FormatException.
			return int.Parse(this.name);
		}
		
		public void OnClick() {
			ApplicationModel.setCurrentLevel(getLevel());
			Application.LoadLevel("level" + this.name);
		}
		
		public void UpdatePresentation() {

			// Level 0 is always shown; level n appears only after level n-1 is complete.
			if(getLevel() != 0 && !ApplicationModel.isLevelComplete(getLevel()-1)) {
				DestroyImmediate(this.gameObject);
				return;
			}

			SpriteRenderer sr = this.transform.FindChild("Sprite").GetComponent<SpriteRenderer>();
			
			if(_levelComplete == false) {
				sr.sprite = (Sprite)Resources.Load("HexCircleEmpty", typeof(Sprite));
				sr.color = ExampleUtils.Colors[3];
			} else if(this.name == "0") {
				sr.sprite = (Sprite)Resources.Load("Sun", typeof(Sprite));
				sr.color = ExampleUtils.Colors[2];
			} else {
				sr.sprite = (Sprite)Resources.Load("HexCircle", typeof(Sprite));
				sr.color = ExampleUtils.Colors[getLevel()];
			}
		}
	}
}
