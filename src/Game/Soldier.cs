/*
 * Runs one player soldier: a state machine decides each tick between standing, running, repairing,
 * drawing, firing, holstering, dropping items and dying, and this class is both its condition
 * validator and its transition listener. Public command methods queue conditions in a per-tick
 * list. Update first advances the machine, then acts on the resulting state through the inventory,
 * actuator and animation player, then regenerates health and clears the queued commands. Stats for
 * health, movement force and animation speed come from research levels read once in the
 * constructor. Animation frame callbacks drive repairing and footstep sounds.
 */
using System;
using System.Collections.Generic;
using Testable;
using UnityEngine;

namespace Game
{
    [GameObjectBoundary]
    public class Soldier : TestableComponent, IKineticDamage, IValidator<SoldierCondition>, ICallable<SoldierState>
    {
        /// <summary>
        /// Each per-level table is indexed by research level minus one, so levels 1 to 5 are valid;
        /// armour level 3 gives 6 max health.
        /// </summary>
        private float[] healthByBodyArmourLevel = new float[5] {3, 4.5f, 6, 7.5f, 9};
        /// <summary>
        /// Used as the force multiplier in SpriteActuator.moveInDirection, not as a distance per
        /// second.
        /// </summary>
        private float[] actuatorSpeedByLevel = new float[5] { 500, 600, 700, 800, 900 };
        private float[] repairFrameRates = new float[5] { 20, 30, 40, 50, 60 };
        private float[] runFrameRateByLevel = new float[5] { 30, 36, 42, 48, 54 };

        private Vector3 commandedDirection;
        /// <summary>
        /// Commands queued by drawOrFireWeapon, holsterWeapon and repair between ticks; validate
        /// and Update read them, and Update clears the list at its end, so each command counts for
        /// exactly one tick.
        /// </summary>
        private List<SoldierCondition> externalCommands = new List<SoldierCondition>();
        private StateMachine<SoldierState, SoldierCondition> machine;

        private SpriteActuator actuator;
        private SoldierSoundBoard sound;
        private IPhysics physics;
        private ISphereCollider collider;
        private SoldierInventory inventory;
        private ITimer timer;
        private float maxHealth;
        private SoldierRegistry registry;

        private IResourceLoader loader;

        /// <summary>
        /// Lowered by kineticDamage and raised by regeneration; death is detected by the IS_DEAD
        /// check on the next machine update, not at the moment of the hit.
        /// </summary>
        private float health;
        /// <summary>
        /// Health per second; at 0.5 and a 0.02 s frame, 0.01 is added per tick until maxHealth is
        /// reached.
        /// </summary>
        public float healthRegenerationPerSecond = 0.5f;

        public SoldierInventory getInventory() { return inventory; }

        public Soldier(IGameObject obj, IPackedSpriteFactory factory, SpriteActuator actuator,
            SpriteAnimationPlayer player, SoldierInventory inventory,
            SoldierSoundBoard sound, UnitySoldierWeaponsPlatform weaponsPlatform, TestableAudioSource source,
            ResearchLab lab, IPhysics physics, SoldierItemDropper droppableFactory, IRigidBody body, ISphereCollider collider,
            ILayerMask mask, WeaponLocker locker, SoldierRegistry registry, IResourceLoader loader, ITimer timer,
            INavmeshAgent agent)
            : base(obj)
        {
            this.actuator = actuator;
            this.player = player;
            this.inventory = inventory;
            this.sound = sound;
            this.weaponsPlatform = weaponsPlatform;
            this.source = source;
            this.physics = physics;
            this.listener = listener;
            this.locker = locker;
            this.collider = collider;
            this.registry = registry;
            this.loader = loader;
            this.timer = timer;
            this.agent = agent;

            // Registered here and unregistered in the DEAD handler of call.
            registry.register(this);
            locker.InitialiseFor(this);

            // High drag with low mass makes the force applied by the actuator stop quickly once
            // input ends.
            body.drag = 10;
            body.mass = 0.1f;

            obj.name = "soldier";
            collider.radius = 2f;
            obj.layer = mask.NameToLayer("LIVING");
            // Raises the object by the collider radius of 2, so a sphere centred there reaches
            // down to the starting height.
            obj.Transform.Translate(new Vector3(0, collider.radius, 0));
            // Layer bitmask with one bit set, as Physics.OverlapSphere expects in shopAvailable.
            shopMask = 1 << mask.NameToLayer("ShopTrigger");

            player.Initialise(factory.create(obj, SpriteType.SOLDIER));
            player.sprite.Offset = new Vector3(0, 1.5f, 0);

            // The soldier is passed as validator, so every condition below is answered by
            // validate, and as listener, so every transition runs call with the new state.
            machine = new StateMachine<SoldierState, SoldierCondition>(this, SoldierState.STANDING);
            machine.setTransitionListener(this);

            // Within one from-state, transitions are tried in the order added and the first valid
            // one wins; from STANDING, starting to run is checked before repairing, drawing or
            // dropping.
            machine.AddTransition(SoldierState.STANDING, SoldierState.RUNNING, SoldierCondition.STARTED_RUNNING);
            machine.AddTransition(SoldierState.RUNNING, SoldierState.STANDING, SoldierCondition.STOPPED_RUNNING);

            machine.AddTransition(SoldierState.STANDING, SoldierState.REPAIRING, SoldierCondition.SHOULD_START_REPAIRING);
            machine.AddTransition(SoldierState.RUNNING, SoldierState.REPAIRING, SoldierCondition.SHOULD_START_REPAIRING);
            machine.AddTransition(SoldierState.REPAIRING, SoldierState.STANDING, SoldierCondition.SHOULD_STOP_REPAIRING);

            machine.AddTransition(SoldierState.STANDING, SoldierState.DRAWING_WEAPON, SoldierCondition.SHOULD_DRAW_WEAPON);
            machine.AddTransition(SoldierState.RUNNING, SoldierState.DRAWING_WEAPON, SoldierCondition.SHOULD_DRAW_WEAPON);
            // ANIMATION_COMPLETE is shared by every animated state, so each one waits for its own
            // clip to finish before moving on.
            machine.AddTransition(SoldierState.DRAWING_WEAPON, SoldierState.WEAPON_DRAWN, SoldierCondition.ANIMATION_COMPLETE);
            machine.AddTransition(SoldierState.WEAPON_DRAWN, SoldierState.HOLSTERING_WEAPON, SoldierCondition.SHOULD_HOLSTER_WEAPON);
            machine.AddTransition(SoldierState.HOLSTERING_WEAPON, SoldierState.STANDING, SoldierCondition.ANIMATION_COMPLETE);

            // Dropping is triggered by the same draw-or-fire command, as validate shows; whether a
            // draw or a drop follows depends on what kind of item is selected.
            machine.AddTransition(SoldierState.STANDING, SoldierState.ITEM_DROP_BENDING, SoldierCondition.SHOULD_DROP_ITEM);
            machine.AddTransition(SoldierState.RUNNING, SoldierState.ITEM_DROP_BENDING, SoldierCondition.SHOULD_DROP_ITEM);
            machine.AddTransition(SoldierState.ITEM_DROP_BENDING, SoldierState.ITEM_DROP_STRAIGHTENING, SoldierCondition.ANIMATION_COMPLETE);
            machine.AddTransition(SoldierState.ITEM_DROP_STRAIGHTENING, SoldierState.STANDING, SoldierCondition.ANIMATION_COMPLETE);

            // Checked before any state-specific transition, so death overrides every other state.
            machine.AddUniversalTransition(SoldierState.DEAD, SoldierCondition.IS_DEAD);

            // Arguments are callback, animation index and frame index; the player fires each
            // callback once playback passes that frame.
            player.registerCallbackForFrame(onRepair, 5, 3);
            player.registerCallbackForFrame(onLeftFootstep, 1, 6);
            player.registerCallbackForFrame(onRightFootstep, 1, 18);

            // An armour level outside 1 to 5 would index outside healthByBodyArmourLevel and
            // throw.
            int armourLevel = lab.getWeaponResearch(InventoryItem.BODY_ARMOUR).getParameter(WeaponParameter.STRENGTH);
            maxHealth = healthByBodyArmourLevel[armourLevel-1];
            health = maxHealth;

            // One dropper per droppable kind, each tied to its consumable count in the inventory's
            // registry, so a dropper becomes usable only while that count allows it.
            IDroppableItem dropper = new ItemDropper(DroppableItem.CLAYMORE,
                getInventory().Consumables.GetConsumable(ConsumableType.CLAYMORE_AMMO), droppableFactory);
            getInventory().addDroppable(dropper);

            dropper = new ItemDropper(DroppableItem.EXPLOSIVE_MINE,
                getInventory().Consumables.GetConsumable(ConsumableType.EXPLOSIVE_MINE_AMMO), droppableFactory);
            getInventory().addDroppable(dropper);

            dropper = new ItemDropper(DroppableItem.MACHINE_GUN_TURRET,
                getInventory().Consumables.GetConsumable(ConsumableType.TURRET_COUNT_SMG), droppableFactory);
            getInventory().addDroppable(dropper);

            dropper = new ItemDropper(DroppableItem.SHOTGUN_TURRET,
                getInventory().Consumables.GetConsumable(ConsumableType.TURRET_COUNT_SHOTGUN), droppableFactory);
            getInventory().addDroppable(dropper);

            dropper = new ItemDropper(DroppableItem.RPG_TURRET,
                getInventory().Consumables.GetConsumable(ConsumableType.TURRET_COUNT_RPG), droppableFactory);
            getInventory().addDroppable(dropper);

            // Feet research sets both the movement force and the run animation speed, so the legs
            // keep pace with movement; level 2 gives 600 and 36 fps.
            int feetLevel = lab.getWeaponResearch(InventoryItem.ENHANCED_FOOT_CAPACITY).getParameter(WeaponParameter.SPEED);
            float speed = actuatorSpeedByLevel[feetLevel-1];
            actuator.setSpeedMultiplier(speed);
            float runFrameRate = runFrameRateByLevel[feetLevel - 1];
            this.player.sprite.GetAnim("Run").framerate = runFrameRate;

            int carpentryLevel = lab.getWeaponResearch(InventoryItem.CARPENTRY).getParameter(WeaponParameter.SKILL);
            // Carpentry research speeds up the repair animation and with it how often the repair
            // frame callback fires.
            player.sprite.GetAnim("Repair").framerate = repairFrameRates[carpentryLevel-1];
        }

        public SpriteAnimationPlayer player { get; private set; }
        public TestableAudioSource source { get; private set; }
        public INavmeshAgent agent { get; private set; }
        public IAudioListener listener { get; private set; }
        public UnitySoldierWeaponsPlatform weaponsPlatform { get; private set; }

        public float MaxHealth { get { return maxHealth; } }
        public bool TriggerHeld { get; set; }
        public bool UseHeld { get; set; }
        public WeaponLocker locker { get; private set; }
        public float Health { get { return health; } }

        /// <summary>
        /// A zero vector stays zero after normalizing, which is exactly what STOPPED_RUNNING checks
        /// for.
        /// </summary>
        public void GoInDirection(Vector3 direction)
        {
            commandedDirection = direction.normalized;
        }

        public bool weaponDrawn() { return SoldierState.WEAPON_DRAWN == getState(); }


        /// <summary>
        /// Answers the machine's conditions from the queued commands, inventory state, animation
        /// state and health; each branch is re-evaluated on every machine update.
        /// </summary>
        public bool validate(SoldierCondition condition)
        {
            switch (condition)
            {
                case SoldierCondition.STARTED_RUNNING: return commandedDirection.magnitude > 0f;
                case SoldierCondition.STOPPED_RUNNING: return commandedDirection.magnitude == 0f;

                case SoldierCondition.SHOULD_DRAW_WEAPON:
                    // Drawing needs both a queued command and a selected deployable that can
                    // deploy.
                    return wasCommanded(SoldierCondition.SHOULD_DRAW_WEAPON) && inventory.canDeploy();

                case SoldierCondition.SHOULD_HOLSTER_WEAPON:
                    // Holstering is forced, with no command, as soon as the selected item can no
                    // longer deploy.
                    return wasCommanded(SoldierCondition.SHOULD_HOLSTER_WEAPON) || !inventory.canDeploy();

                // True once the current sprite animation has stopped.
                case SoldierCondition.ANIMATION_COMPLETE: return !player.isPlaying();

                case SoldierCondition.SHOULD_START_REPAIRING:
                    return shouldRepair();

                case SoldierCondition.SHOULD_STOP_REPAIRING:
                    return !shouldRepair();

                case SoldierCondition.SHOULD_DROP_ITEM:
                    return wasCommanded(SoldierCondition.SHOULD_DRAW_WEAPON) && inventory.canDropItem();

                case SoldierCondition.IS_DEAD:
                    return health <= 0;

                // Any condition without a case throws, so a new SoldierCondition value needs a
                // branch here before it is used in a transition.
                default: throw new Exception("Fell through");
            }


        }

        /// <summary>
        /// Remembers the drawn item's type so holstering plays the matching reverse animation even
        /// if the selection changes while drawn.
        /// </summary>
        private DeployableType lastItem;
        /// <summary>
        /// Runs once per transition with the state just entered, starting its animation and sound
        /// and telling the inventory about deploy, undeploy and drop.
        /// </summary>
        public void call(SoldierState state)
        {
            switch (state)
            {
                case SoldierState.STANDING: player.stop(); break;
                case SoldierState.RUNNING: player.play(1); break;
                case SoldierState.DRAWING_WEAPON:
                    source.playOneShot(sound.draw);
                    lastItem = inventory.getItemAsDeployable().getDeployableType();
                    switch (lastItem)
                    {
                        case DeployableType.HAND: player.play(2); break;
                        case DeployableType.HIP: player.play(6); break;
                        case DeployableType.SHOULDER: player.play(9); break;
                    }
                    break;
                case SoldierState.HOLSTERING_WEAPON:
                    source.playOneShot(sound.holster);
                    switch (lastItem)
                    {
                        case DeployableType.HAND: player.playInReverse(2); break;
                        case DeployableType.HIP: player.playInReverse(6); break;
                        case DeployableType.SHOULDER: player.playInReverse(9); break;
                    }
                    // Undeploying may cycle the inventory when the item is spent, which is why the
                    // reverse animation is chosen from lastItem rather than the current item.
                    inventory.onUndeploy();
                    break;
                case SoldierState.WEAPON_DRAWN: inventory.onDeploy(); break;
                case SoldierState.REPAIRING: player.play(5); break;
                case SoldierState.ITEM_DROP_BENDING: player.play(8); break;
                case SoldierState.ITEM_DROP_STRAIGHTENING:
                    // The drop happens as straightening starts: used is true, so the selected
                    // droppable is dropped before the reverse bend animation plays.
                    inventory.onUpdate(getUsePoint(), Obj.Transform.Forward, true);
                    player.playInReverse(8); break;
                // Unregisters, disables collisions, hides the sprite, spawns the death prefab at
                // the soldier's position and destroys the object; DEAD has no outgoing
                // transitions.
                case SoldierState.DEAD:
                    registry.unregister(this);
                    collider.enabled = false;
                    player.sprite.Hide(true);

                    loader.instantiate("prefab/cloneDeath").Transform.Position = Obj.Transform.Position;
                    Obj.Destroy(); 
                    break;
            }
        }

        public SoldierState getState() { return machine.getState(); }

        private int shopMask;
        /// <summary>
        /// Tests a sphere of radius 1 centred one unit in front of the soldier against the shop
        /// trigger layer only.
        /// </summary>
        public bool shopAvailable()
        {
            Collider[] overlaps = Physics.OverlapSphere(Obj.Transform.Position + Obj.Transform.Forward, 1f, shopMask);
            return (overlaps != null) && overlaps.Length > 0;
        }

        /// <summary>
        /// One command serves both purposes: it draws when holstered and, through Update, fires
        /// when WEAPON_DRAWN.
        /// </summary>
        public void drawOrFireWeapon()
        {
            externalCommands.Add(SoldierCondition.SHOULD_DRAW_WEAPON);
        }

        public void holsterWeapon()
        {
            externalCommands.Add(SoldierCondition.SHOULD_HOLSTER_WEAPON);
        }

        public void repair()
        {
            externalCommands.Add(SoldierCondition.SHOULD_START_REPAIRING);
        }

        /// <summary>
        /// The order matters: the machine transitions first using this tick's commands, the
        /// state-specific actions then see the new state, and commands are cleared last.
        /// </summary>
        public override void Update()
        {
            machine.Update();

            switch (machine.getState())
            {
                case SoldierState.RUNNING:
                    actuator.moveInDirection(commandedDirection);
                    break;
                case SoldierState.WEAPON_DRAWN:
                    // Fires when the command was queued this tick or the trigger is held; a true
                    // result from the item plays the fire animation.
                    if (inventory.onUpdate(getUsePoint(), Obj.Transform.Forward,
                        wasCommanded(SoldierCondition.SHOULD_DRAW_WEAPON) || TriggerHeld))
                    {
                        doFireAnim();
                    }
                    break;
            }

            // Regeneration only runs below the cap, and the result is clamped so it never
            // overshoots maxHealth.
            if (health < maxHealth)
            {
                health += healthRegenerationPerSecond * timer.DeltaTime;
                health = Mathf.Min(maxHealth, health);
            }

            // When the selection can neither deploy nor drop, the inventory is moved on to the
            // next usable item.
            if (inventory.getItemAsDeployable() == null && inventory.getItemAsDroppable() == null)
            {
                inventory.cycleLeft();
            }

            // Facing is updated only for a non-zero direction, so the soldier keeps its last
            // heading when input stops.
            if(commandedDirection.sqrMagnitude > 0)
                actuator.faceDirection(commandedDirection);

            externalCommands.Clear();
        }

        /// <summary>
        /// Only hand and hip items have a fire animation; shoulder items and anything else play
        /// none.
        /// </summary>
        private void doFireAnim()
        {
            IDeployableItem item = inventory.getItemAsDeployable();
            if (item != null)
            {
                switch (item.getDeployableType())
                {
                    case DeployableType.HAND: player.play(4); break;
                    case DeployableType.HIP: player.play(7); break;
                }
            }
        }

        private bool wasCommanded(SoldierCondition condition)
        {
            return externalCommands.Contains(condition);
        }

        /// <summary>
        /// Uses the weapon platform's point for the deployable's type, falling back to the
        /// soldier's own position for droppables or an empty selection.
        /// </summary>
        private Vector3 getUsePoint()
        {
            Vector3 ownerOrigin = Obj.Transform.Position;
            IDeployableItem deployable = inventory.getItemAsDeployable();
            if (deployable != null)
            {
                return weaponsPlatform.getUsePoint(deployable.getDeployableType());
            }
            return ownerOrigin;
        }

        private bool invincible;
        public bool Invincible
        {
            get { return invincible; }
            set { invincible = value; }
        }

        /// <summary>
        /// Invincibility ignores the hit entirely: no health loss, no pain sound and no hit event.
        /// </summary>
        public void kineticDamage(Vector3 location, Vector3 incidentDirection, Vector3 normal, float amount)
        {
            if (invincible)
                return;

            health -= amount;

            source.playRandom(sound.painSounds);

            EventManager.FireOnPlayerHit(amount);
        }

        public EntityType getType() { return EntityType.ATTACKABLE; }


        public bool canRepair()
        {
            SoldierState state = getState();
            // Repairing is allowed only from standing, running or already repairing, and only with
            // a repairable object in front.
            return (state == SoldierState.STANDING || state == SoldierState.RUNNING || state == SoldierState.REPAIRING)
                && getRepairable() != null;
        }

        public void cycleInventoryLeft() { if (canCycleInventory()) { inventory.cycleLeft(); source.playOneShot(sound.switchSound); } }
        public void cycleInventoryRight() { if (canCycleInventory()) { inventory.cycleRight(); source.playOneShot(sound.switchSound); } }

        /// <summary>
        /// Cycling is blocked during any animated action and needs more than one usable item.
        /// </summary>
        public bool canCycleInventory()
        {
            SoldierState state = machine.getState();
            return (state == SoldierState.RUNNING || state == SoldierState.STANDING) && inventory.canCycle();
        }

        public bool canDrawWeapon() { return inventory.canDeploy(); }
        public bool canDropItem() { return inventory.canDropItem(); }

        private bool shouldRepair()
        {
            return UseHeld && canRepair();
        }

        /// <summary>
        /// Looks one unit ahead with radius 1 and returns null when nothing is found or the object
        /// reports it cannot be repaired now.
        /// </summary>
        public IRepairable getRepairable()
        {
            IRepairable repairable = physics.GetRepairables(Obj.Transform.Position + Obj.Transform.Forward, 1.0f);
            return  (repairable != null && repairable.isRepairable()) ? repairable : null;
        }

        /// <summary>
        /// Called on frame 3 of animation 5; each pass adds 2 repair to whatever is in front at
        /// that moment.
        /// </summary>
        private void onRepair(int frame)
        {
            IRepairable repairable = getRepairable();
            if (repairable != null)
            {
                repairable.repair(2f);
                source.playRandom(sound.hammerSounds);
            }
        }

        private void onLeftFootstep(int frame)  { source.playOneShot(sound.lStep); }
        private void onRightFootstep(int frame) { source.playOneShot(sound.rStep); }

        public bool currentlyDamageable()
        {
            return true;
        }

        /// <summary>
        /// Reads the rigidbody position through the actuator rather than the transform.
        /// </summary>
        public Vector3 getLocation()
        {
            return actuator.Position;
        }
    }
}
