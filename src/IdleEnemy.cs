/*
 * An obstacle that sets its Attack animation trigger a single time when the player is nearer than
 * Config.rangeWithIdleEnemy, until ResetEnemy re-arms it.
 */
using UnityEngine;

public class IdleEnemy : Obstacles
{
    private GameObject player;
    private Animator anim;
    private int attackTriggerID;
    private bool findPlayer = true;

    void Start()
    {
        anim = GetComponent<Animator>();
        player = ServiceLocator.GetService<PlayerController>(false).gameObject;
        attackTriggerID = Animator.StringToHash("Attack");
    }

    void Update()
    {
        // Distance is measured every frame, and findPlayer keeps the trigger from being set again
        // while the player stays in range.
        if (Vector3.Distance(transform.position, player.transform.position) < Config.rangeWithIdleEnemy && findPlayer)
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
