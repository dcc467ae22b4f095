#region ====TimeTaskDelegate==== 

/// <summary>
/// 时间任务回调 
/// </summary>
public delegate void TimeTaskDelegate();


/// <summary>
/// 更新的时间任务回调 
/// </summary>
public delegate void TimeUpdateTaskDelegate(float susTime);
#endregion
