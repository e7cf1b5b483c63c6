using System.Collections.Generic;

public struct TaskList
{
	public List<Task> m_task_list;
	public int m_recommend_task_id;
	public long m_end_time;

	/// <summary>
	/// An m_recommend_task_id of -1 means no task is recommended.
	/// </summary>
	public void Init()
	{
		m_task_list = new List<Task>();
		m_recommend_task_id = -1;
		m_end_time = 0;
	}
}
//当前任务(章节)组
public struct TaskDetail
{	
	public int m_id;//当前任务唯一id
	public string m_name;//当前任务名称
	public string m_desc;//当前任务描述 - 任务的背景烘托性质更强的描述
	public int m_character_id;//当前任务的NPC
	public string m_character_icon;//当前任务NPC图标
	public string m_encourage_desc;//激励语
	public string m_statement_desc;//问候语 - 与当前任务相关的问候
	public long m_end_time;//时限 - 大章节的时间
	public bool m_has_fireworks;
	public List<Reward> m_reward_list;//当前任务所有可能奖励
	public List<Condition> m_condition_list;//达成条件 - 任务的指引/目标 - 用于指导玩家如何完成任务
	public bool m_vaild;
	/// <summary>
	/// Leaves m_vaild false until the record is filled. The lists are empty rather than null after
	/// Init.
	/// </summary>
	public void Init()
	{
		m_vaild = false;
		m_reward_list = new List<Reward>();
		m_condition_list = new List<Condition>();
	}
}
//章节时间到 - 清理章节任务，重新刷新服务器数据
//当前章节任务中某一行的数据 - 任务的指引/目标 - 用于指导玩家如何完成任务
//任务按id顺序返回，是客户端引导的一部分配置 - 配置支线或者主线任务用 - 暂定在0-30级，不排除更高等级要加
//第一次完成任务(战斗)完成时没有引导，一直返回第一个任务，第2章节开始第二次完成任务会刷新，要求任务严格按结构顺序来

public struct Condition
{
	/// <summary>
	/// 该条任务类型/目标唯一ID 与目标范围有严格关系 - 设计/开发近期定目标
	/// </summary>
	public int m_id;
	/// <summary>
	/// 该条任务/目标名称
	/// </summary>
	public string m_name;
	/// <summary>
	/// 该条任务/目标图标
	/// </summary>
	public string m_icon_name;
	/// <summary>
	/// 该目标完成进度 - 服务器进度信息
	/// </summary>
	public int m_cur_progress;
	/// <summary>
	/// 该目标总进度/最终目标
	/// </summary>
	public int m_total_progress;
	/// <summary>
	/// 是否需要引导 - 服务器如果为true，需要引导 - 如果为false，则不引导 - 类似大地图引导
	/// </summary>
	public bool m_can_finish;
	/// <summary>
	/// 是否完成任务 - 服务器判断放在这里了 - 用来标识如果为true，客户端切换图标/完成状态
	/// </summary>
	public bool m_finish;
	/// <summary>
	/// 目标的id - 客户端方便兼容写死的任务目标
	/// </summary>
	public int m_target_id;
	/// <summary>
	/// 目标的数量 - 客户端方便兼容写死的任务目标
	/// </summary>
	public int m_target_num;
	public int m_target_level;
	/// <summary>
	/// The bool argument exists only so a struct constructor can be declared. Its value is ignored,
	/// and every field gets a default.
	/// </summary>
	public Condition(bool reset)
	{
		m_id = -1;
		m_name = string.Empty;
		m_icon_name = string.Empty;
		m_cur_progress = 0;
		m_total_progress = 0;
		m_finish = false;
		// 判定强制引导的条件 - false即可强制引导玩家去完成某个目标 - 但是这种情况很不建议 玩家会不停重试，这是个操作问题 - 多给玩家引导
		m_can_finish = true;
		m_target_id = 0;
		m_target_num = 0;
		m_target_level = 0;
	}
}
