/*
 * Runs a placed mine that watches a laser beam and fires a shrapnel gun when a zombie crosses it.
 * Start builds the gun, the laser and a two-step state machine: PLACED moves to EXPLODING on
 * detection, and EXPLODING moves to GONE right after. This object acts as both the condition
 * checker and the state handler. Each frame, Update steps the state machine first and then
 * refreshes and updates the laser.
 */
using UnityEngine;
using Game;
using Ninject;

[RequireComponent(typeof(UnityTargetEnumerator))]
class Claymore : MonoBehaviour, IValidator<ClaymoreCondition>, ICallable<ClaymoreState> {
	public float damage = 5;
	public float maxRange = 3.5f;	
	
    private Laser laser;
    private IDecalManager decalManager;
    private StateMachine<ClaymoreState, ClaymoreCondition> stateMachine;
	private BulletFiringGun spread;
    private Testable.IGameObject obj;
		
	public void Start() {
		spread = UnityInjector.get().Get<BulletFiringGun>();
        spread.initialise(Weapon.CLAYMORE_SHRAPNEL);
		obj = new UnityGameObject(gameObject);
        // The laser starts one unit along the mine's up axis and points along its forward axis.
        // These are set only here, so the beam does not follow the mine if it moves later.
        laser = new Laser(obj,
						  UnityInjector.get().Get<Testable.IPhysics>(), 
                          UnityInjector.get().Get<Testable.IResourceLoader>(),
						  new Testable.UnityVectorLine(obj),
                          UnityInjector.get().Get<ILayerMask>(),
                          EventManager.scopedInstance());
			
        // Passing this object as the first argument and as the transition listener makes validate
        // decide transitions and makes call handle the resulting states.
        stateMachine = new StateMachine<ClaymoreState, ClaymoreCondition>(this, ClaymoreState.PLACED);
        stateMachine.setTransitionListener(this);
        stateMachine.AddTransition(ClaymoreState.PLACED, ClaymoreState.EXPLODING, ClaymoreCondition.UNDEAD_DETECTED);
        stateMachine.AddTransition(ClaymoreState.EXPLODING, ClaymoreState.GONE, ClaymoreCondition.DONE_EXPLODING);

        laser.origin = transform.position + transform.up;
        laser.forward = transform.forward;
        laser.call(true);
        decalManager = UnityInjector.get().Get<IDecalManager>();
	}
	
    public void OnDestroy() {
        obj.Destroy();
    }
	
	public void Update() {
        stateMachine.Update();
        // Range is copied in every frame, so a change to the public maxRange field applies on the
        // next update.
        laser.maxRange = maxRange;
        laser.Update();
	}
	
	public bool validate(ClaymoreCondition condition) {
		switch(condition) {
			case ClaymoreCondition.UNDEAD_DETECTED:
                // Detection requires a hit object that has a bridge component and whose wrapped
                // kinetic-damage component reports ZOMBIE. Any other hit leaves the mine armed.
                UnityEngine.GameObject maybeZ = laser.getObjectHit();
                if (null != maybeZ) {
                    UnityGameObjectBridge bridge = maybeZ.GetComponent<UnityGameObjectBridge>();
                    if (bridge != null) {
                        IKineticDamage detected = bridge.wrapping.getComponent<IKineticDamage>();
                        if (detected.getType() == EntityType.ZOMBIE) {
                            return true;
                        }
                    }
                }
                return false;
			// Returns true at once, so the machine leaves EXPLODING the next time it checks after
			// the explosion.
			case ClaymoreCondition.DONE_EXPLODING:
				return true;
			// Reached only by a condition value that has no case above.
			default: throw new System.Exception("Incomplete claymore state machine");
		}
	}
	
	public void call(ClaymoreState state) {
		switch(state) {
			case ClaymoreState.EXPLODING:
				// Shrapnel is fired from two units above the mine along its forward axis. The
				// decal call passes 1 and 0 where ExplosiveMine passes radius and damage, so the
				// harm comes from the gun's shots.
				spread.fire(transform.position + transform.up * 2, transform.forward);
                decalManager.spawnExplosion(transform.position, 1, 0);
				break;
			// Removing the game object also triggers OnDestroy, which destroys the wrapper created
			// in Start.
			case ClaymoreState.GONE:
				Destroy(gameObject);
				break;
		}
	}
}
