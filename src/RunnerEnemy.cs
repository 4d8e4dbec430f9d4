/*
 * An enemy that sets its Run trigger when the player comes within
 * Config.rangeWithRunningEnemyToRun, then its Attack trigger within
 * Config.rangeWithRunningEnemyToAttack. Each trigger fires once until ResetEnemy.
 */
using UnityEngine;

public class RunnerEnemy : Obstacles
{
    private GameObject player;
    private Animator anim;
    private bool findPlayer = false;
    private int runTriggerID;
    private int attackTriggerID;
    private bool waitRun = true;

    void Start()
    {
        anim = GetComponent<Animator>();
        player = ServiceLocator.GetService<PlayerController>(false).gameObject;
        runTriggerID = Animator.StringToHash("Run");
        attackTriggerID = Animator.StringToHash("Attack");
    }

    void Update()
    {
        if (Vector3.Distance(transform.position, player.transform.position) < Config.rangeWithRunningEnemyToRun && waitRun)
        {
            waitRun = false;
            anim.SetTrigger(runTriggerID);
            findPlayer = true;
        }

        // This check is armed only after Run has fired, so Attack cannot come first. Both triggers
        // fire in the same frame if the player is already inside the attack range when Run fires.
        if (Vector3.Distance(transform.position, player.transform.position) < Config.rangeWithRunningEnemyToAttack && findPlayer)
        {
            findPlayer = false;
            anim.SetTrigger(attackTriggerID);
        }
    }

    public override void ResetEnemy()
    {
        waitRun = true;
    }
}
