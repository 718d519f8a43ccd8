/*
 * Drives an enemy Animator through its run, attack and death bools. Callers start an attack or a
 * death. Update then returns a finished attack to running and stops the animator after a finished
 * death.
 */
using UnityEngine;

public class EnemyAnimations : MonoBehaviour
{
    private EnemyAnimations animations;
    private Animator animator;

    private void Start()
    {
        animations = GetComponent<EnemyAnimations>();
        animator = GetComponent<Animator>();
    }

    private void Update()
    {
        AnimatorStateInfo currentState = animator.GetCurrentAnimatorStateInfo(0);

        // normalizedTime reaches 1 once the current clip on layer 0 has played through a full
        // pass, so the attack clip finishes before running resumes.
        if (currentState.IsName("EnemyAttack") && currentState.normalizedTime >= 1f)
        {
            animator.SetBool("EnemyRun", true);
            animator.SetBool("EnemyAttack", false);
        }
        // Once the death clip has played through, the animator stops on its last frame.
        else if (currentState.IsName("EnemyDeath") && currentState.normalizedTime >= 1f)
        {
            animator.enabled = false;
        }
    }

    public void Attack()
    {
        animator.SetBool("EnemyRun", false);
        animator.SetBool("EnemyAttack", true);
    }

    public void Death()
    {
        animator.SetBool("EnemyRun", false);
        animator.SetBool("EnemyAttack", false);
        animator.SetBool("EnemyDeath", true);
        // Same finished-death check as in Update, run once at the moment Death is called.
        AnimatorStateInfo currentState = animator.GetCurrentAnimatorStateInfo(0);

        if (currentState.IsName("EnemyDeath") && currentState.normalizedTime >= 1f)
        {
            gameObject.GetComponent<Animator>().enabled = false;
        }
    }
}
