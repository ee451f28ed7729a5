using UnityEngine;

// A police car chases the player from when it appears until something calls the chase off.
public class AICarPolice : AICarBase {

    public static bool chasing;

    private void Start() {
        chasing = true;
    }

    protected override float TargetX() {
        var target = Character.instance.policeTarget;
        if (chasing && target != null) {
            return target.position.x;
        }
        return base.TargetX();
    }
}
