/*
 * Gives the world point where a weapon type is used, turning that type's local offset into the
 * wrapped object's frame and adding the object's position.
 */
using UnityEngine;


using Game;

using Ninject;

public class UnitySoldierWeaponsPlatform {
    private Testable.IGameObject obj;
    public UnitySoldierWeaponsPlatform (Testable.IGameObject obj) {
        this.obj = obj;
    }

    private static Vector3[] offsets = new []{
        new Vector3(0.2422f, -0.565f, 2.0045f),
        new Vector3(0.6862f, -0.565f, 1.9133f),
        new Vector3(0.8968f, -0.565f, 2.0269f)
    };
    public Vector3 getUsePoint(Game.DeployableType weaponType) {
        // The enum's integer value indexes the table, so only values 0 to 2 are valid.
        var offset = offsets[(int)weaponType];
        offset = obj.Transform.TransformDirection(offset);
        return obj.Transform.Position + offset;
    }
}
