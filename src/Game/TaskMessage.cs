/*
 * Wraps the game's Task actions as HTTP requests. finishTask and talkToTaskNpc put the task id
 * into a TaskActionRequestVo, send it under their action name and parse the returned string into a
 * response object for the caller. getTaskTraceInfo sends a request with no body and ignores what
 * Send returns. RegisterHTTPParse binds that same action name to OnGetTaskTraceInfo, which parses
 * a TaskListVo and hands its tasks to GameContext.UpdateTask.
 */
using System;
using KingAssist.FrameWork;

namespace KingAssist.Game
{
    class TaskMessage : HTTPMessage
    {
        public TaskMessage(GameClient _user)
            : base(_user)
        { }

        public override void RegisterHTTPParse()
        {
            GameContext.RegisterHandler("Task.getTaskTraceInfo",OnGetTaskTraceInfo);
        }

        //任务完成
        public FinishTaskResponseVo finishTask(int taskId)
        {
            TaskActionRequestVo request = new TaskActionRequestVo();
            request.taskId = taskId;

            RequestMessage requestVo = new RequestMessage();
            requestVo.Action = "Task.finishTask";
            requestVo.Body = request.Encode();
            string result = Send(requestVo);

            FinishTaskResponseVo resp = new FinishTaskResponseVo();
            resp.Parse(result);
          
            return resp;
        }


        public TalkToTaskNpcResponseVo talkToTaskNpc(int taskId)
        {
            TaskActionRequestVo request = new TaskActionRequestVo();
            request.taskId = taskId;

            RequestMessage requestVo = new RequestMessage();
            requestVo.Action = "Task.talkToTaskNpc";
            requestVo.Body = request.Encode();
            string result = Send(requestVo);

            TalkToTaskNpcResponseVo resp = new TalkToTaskNpcResponseVo();
            resp.Parse(result);

            return resp;
        }

        /// <summary>
        /// No body is encoded because this action takes no parameters, and the task list is applied
        /// only through the registered handler.
        /// </summary>
        public void getTaskTraceInfo()
        {
            RequestMessage request = new RequestMessage();
            request.Action = "Task.getTaskTraceInfo";
            Send(request);
        }

        private void OnGetTaskTraceInfo(string result)
        {
            TaskListVo resp = new TaskListVo();
            resp.Parse(result);
            GameContext.UpdateTask(resp.tasks);
        }
    }
}
