/*
 * Drives an Animator by writing its named parameters for each gameplay action. Init must run
 * before any other call, because every method uses the cached animator. Walk and Run leave
 * MoveBlend at -1 once Cripple has set it, so a crippled gait survives later movement calls. Yell,
 * motion and hurt all fire the one ActionTrigger, and the ActionBlend value written with it tells
 * them apart.
 */
using UnityEngine;

public class AnimatorMgr : MonoBehaviour
{
	private Animator anim;

	public void Init(Animator animator)
	{
		anim = animator;
	}

	public void Idle()
	{
		anim.SetBool("IsIdle", true);
		anim.SetBool("IsRun", false);
	}

	public void IdleImmediate()
	{
		Idle();
		anim.SetTrigger("IsIdleImmediateTrigger");
	}

	public void Walk()
	{
		anim.SetBool("IsIdle", false);
		anim.SetBool("IsRun", false);
		// The value -1 marks the crippled state set by Cripple, so Walk and Run leave it
		// unchanged.
		if (anim.GetFloat("MoveBlend") != -1f)
		{
			anim.SetFloat("MoveBlend", 0f);
		}
	}

	public void Run()
	{
		anim.SetBool("IsIdle", false);
		anim.SetBool("IsRun", true);
		if (anim.GetFloat("MoveBlend") != -1f)
		{
			anim.SetFloat("MoveBlend", 1f);
		}
	}

	public void Cripple()
	{
		anim.SetFloat("MoveBlend", -1f);
	}

	public void DoAttack()
	{
		anim.SetTrigger("AttackTrigger");
	}

	public void Die()
	{
		anim.SetBool("IsDie", true);
	}

	public void Reborn()
	{
		anim.SetBool("IsDie", false);
	}

	public void DoYell()
	{
		anim.SetTrigger("ActionTrigger");
		anim.SetFloat("ActionBlend", 2f);
	}

	public void DoMotion()
	{
		anim.SetTrigger("ActionTrigger");
		anim.SetFloat("ActionBlend", 1f);
	}

	public void DoHurt()
	{
		anim.SetTrigger("ActionTrigger");
		anim.SetFloat("ActionBlend", 0f);
	}

	public void GamePause(bool isPause)
	{
		if (isPause)
		{
			// A speed of 0 freezes playback on the current frame, and 1 resumes normal speed.
			anim.speed = 0f;
		}
		else
		{
			anim.speed = 1f;
		}
	}

	public void GetCurAnimatorInfo(out AnimatorStateInfo asi, out float moveblend, out float actionblend)
	{
		asi = anim.GetCurrentAnimatorStateInfo(0);
		moveblend = anim.GetFloat("MoveBlend");
		actionblend = anim.GetFloat("ActionBlend");
	}
}
