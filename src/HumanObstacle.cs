/*
 * An obstacle that fires its Attack animation trigger once the player comes closer than
 * Config.rangeWithTacklingEnemy, and ResetEnemy re-arms it so a pooled instance can attack again.
 */
using UnityEngine;

public class HumanObstacle : Obstacles
{
    public bool isRight;
    private PlayerController player;
    private Animator anim;
    private int attackTriggerID;
    /// <summary>
    /// Cleared as soon as Attack fires, so the trigger is set only once until ResetEnemy turns it
    /// back on.
    /// </summary>
    private bool findPlayer = true;

    void Start()
    {
        player = ServiceLocator.GetService<PlayerController>(false);
        anim = GetComponent<Animator>();
        attackTriggerID = Animator.StringToHash("Attack");
    }

    void Update()
    {
        if (Vector3.Distance(transform.position, player.transform.position) < Config.rangeWithTacklingEnemy && findPlayer)
        {
            findPlayer = false;
            anim.SetTrigger(attackTriggerID);
        }
    }

    public override void ResetEnemy()
    {
        findPlayer = true;
    }
}
