/*
 * Turret cell that fires a projectile every rateOfFire seconds toward a target point, stopping
 * once the cell is dead. Double-clicking shows a range sphere. The next left click takes
 * RangeSphere's clicked point as the new target, removes the sphere and broadcasts enableClicks.
 * Each projectile receives the target through its IEnemyMovable.
 */
using UnityEngine;
using Gamelogic;

namespace Tordara.Grids {
	public class TurretCell : GameCell {
		
		public GameObject turretProjectile;
		public GameObject rangeSpherePrefab;

		public float rateOfFire = 0.5f;
		public float range = 0.01f;
		
		private float _timeTillShoot;
		private bool _showRange = false;
		private GameObject _rangeInstance;
		private GameObject _projectileInstance;
		private Vector3 _targetPosition;
		
		// Use this for initialization
		void Start () {
			_timeTillShoot = rateOfFire;
			// Until the player picks a target, shots head 50 units up and to the right of the
			// turret.
			_targetPosition = new Vector3(this.transform.position.x + 50, this.transform.position.y + 50, 0);
		}
		
		// Update is called once per frame
		protected override void Update () {
			// Keeps GameCell's health frames and the hiding of dead cells working for turrets.
			base.Update();

			_timeTillShoot -= Time.deltaTime;
			if(_timeTillShoot < 0 && !Dead) {
				spawnProjectile(this.transform.position);
				_timeTillShoot = rateOfFire;
			}
			
			if(_showRange) {
				
				if(_rangeInstance == null) {
					_rangeInstance = Instantiate(rangeSpherePrefab, this.transform.position, Quaternion.identity) as GameObject;
					_rangeInstance.transform.ScaleByXYZ(range);
				}

				if(Input.GetMouseButtonDown(0)) {
					_showRange = false;
					_targetPosition = _rangeInstance.GetComponent<RangeSphere>().getPositionClicked();
					Destroy(_rangeInstance);
					Messenger.Broadcast("enableClicks");
					_rangeInstance = null;
				}

			} else {
			}
		}

		public override void OnDoubleClick() {
			_showRange = !_showRange;
		}

		public override void __UpdatePresentation (bool forceUpdate)
		{
			base.__UpdatePresentation (forceUpdate);
		}

		public void spawnProjectile(Vector3 position) {
			_projectileInstance = Instantiate(turretProjectile, position, Quaternion.identity) as GameObject;
			IEnemyMovable projectileMovement = (IEnemyMovable)_projectileInstance.GetComponent(typeof(IEnemyMovable));
			projectileMovement.TargetPosition = _targetPosition;
		}
			
		void OnGUI() {
		}
	}
}
