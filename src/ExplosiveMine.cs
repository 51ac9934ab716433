/*
 * Blows up the mine with a radius of five as soon as its target enumerator reports a target, then
 * removes it. Damage comes from research unless damageOverriden is set, in which case the damage
 * field is used as given.
 */
using UnityEngine;
using Game;

[RequireComponent(typeof(UnityTargetEnumerator))]
class ExplosiveMine : MonoBehaviour {
 	public float damage;
	public bool damageOverriden;
	
	/// <summary>
	/// Indexed by research level minus 1, giving five entries for levels 1 to 5.
	/// </summary>
	private float[] damageLevels = new float[] {10, 12, 15, 18, 21};
	private float damageRadius = 5.0f;
	private UnityTargetEnumerator targeter;
	private IDecalManager mgr;
	
	public void Start() {
		targeter = GetComponent<UnityTargetEnumerator>();
		mgr = DecalManager.getInstance();
		if(!damageOverriden) {
			ResearchLab lab = ResearchLab.unityInstance();
			int level = lab.getWeaponResearch(InventoryItem.EXPLOSIVE_MINE).getParameter(Game.WeaponParameter.DAMAGE); 
			// Research level 3 picks damageLevels[2], which is 15.
			damage = damageLevels[level - 1];
		}
	}
	
	public void Update() {
		if(targeter.hasTarget()) {
			mgr.spawnExplosion(transform.position, damageRadius, damage);
			Destroy(gameObject);
		}
	}
}
