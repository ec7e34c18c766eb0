using UnityEngine;

public enum GOAL_TYPE
{
	OWN,	//自己提高类进度任务
	OPRATE,	//操作类任务
}
