/// <summary>
/// 状态的基类
/// </summary>
public class IState
{
    public EnemyAnimal enemyAnimal { get; set; }
    public FSM fsm { get; set; }

    public StateType stateType { get; set; }

    public virtual void InitAfterRegister() { }

    /// <summary>
    /// 进入这个状态
    /// </summary>
    public virtual void EnterState() { }
    /// <summary>
    /// 状态更新
    /// </summary>
    public virtual void StateUpdate(float deltaTime) { }

    public virtual void StateLateUpdate(float deltaTime) { }

    public virtual void StateFixedUpdate(float deltaTime) { }
    /// <summary>
    /// 离开这个状态
    /// </summary>
    public virtual void ExitState() { }

}
