using System.Collections.Generic;
using System.Linq;
using GKServer;
using SELSAVIO.I18N;
using UnityEngine;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The player's tasks through the chrome's task button in the started main scene: the list with
    /// each task's progress, a finished task's prize collected, and the tutorials that the quest and
    /// small-tutorial monitors start.
    /// </summary>
    public class TaskTests : IClassFixture<StartedGame>
    {
        private readonly StartedGame game;

        public TaskTests(StartedGame game)
        {
            this.game = game;
        }

        private static ApiTaskVO Task(int id, int count, int status, int target)
        {
            return new ApiTaskVO { id = id, type = id, count = count, status = status,
                current_gds = new TaskGDS { mission_id = id, mission_type = 5, count = target, end_lv = 99, reward_food = 100 * id } };
        }

        [Fact]
        public void TaskListShowsProgressAndAFinishedTasksPrizeIsCollected()
        {
            // The player's tasks as the start's task list gives them: one finished, one under way.
            game.Answer(NetAPI.SendAPI.GET_TASK_LIST, body => new ReceiveInitTaskVO { mission_list = new List<ApiTaskVO> { Task(1, 5, 2, 5), Task(2, 3, 0, 10) } });
            new InitTaskCommand().Execute(new DefaultNotication("initTaskNotification"));
            game.Pump(() => TaskProxy.Instance.getPlayerTasks().Count == 2);

            game.TapChrome(MainGame.Instance.chrome.left.quest);
            GKWindow window = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.TASKVIEW_DIALOG);
            TaskView view = window.content.GetComponentInChildren<TaskView>();
            TaskItem[] items = view.itemBorder.GetComponentsInChildren<TaskItem>();
            Assert.Equal(new[] { "5/5", "3/10" }, items.Select(i => i.number.text));
            Assert.Equal(new[] { "common.claim".T(), "common.goto".T() }, items.Select(i => i.buttonText.text));

            // The prize of the finished task: the next task in its place and the food it gave.
            game.Answer(13152, body => new AcceptTaskVO {
                mission_list = new List<ApiTaskVO> { Task(3, 0, 0, 7), Task(2, 3, 0, 10) },
                player_resource = new ApiResourceVO { food = 100 } });
            items[0].button.gameObject.SendMessage("OnClick");
            game.Pump(() => items[0].number.text == "0/7");

            Assert.True(game.Asked(13152));
            Assert.Equal(100, PlayerProxy.Instance.playerVO.food);
            Assert.Equal(new[] { 3, 2 }, TaskProxy.Instance.getPlayerTasks().Select(t => t.id));
            Assert.Equal("common.goto".T(), items[0].buttonText.text);

            // A task under way has no prize yet: its button goes to the task's target, closing the
            // window, and claims nothing.
            items[1].button.gameObject.SendMessage("OnClick");
            EngineLoop.RunFrame();
            Assert.True(window == null);
            lock (game.Server.Received) Assert.Single(game.Server.Received, "game:13152");
        }

        [Fact]
        public void GotoOfABuildingTaskStartsItsTutorialOnTheGroundToBuildOn()
        {
            // A task to build a hospital, under way.
            game.Answer(NetAPI.SendAPI.GET_TASK_LIST, body => new ReceiveInitTaskVO { mission_list = new List<ApiTaskVO> { new ApiTaskVO { id = 4, type = 4,
                current_gds = new TaskGDS { mission_id = 4, mission_type = 1, type_target = (int)BuildingConstants.HOSPITAL, count = 1, end_lv = 99 } } } });
            new InitTaskCommand().Execute(new DefaultNotication("initTaskNotification"));
            game.Pump(() => TaskProxy.Instance.getPlayerTasks().Any(t => t.id == 4));

            // Its goto in the task list: the quest monitor starts the task's tutorial, which marks the
            // ground to build on and highlights it once the city's camera is there.
            game.TapChrome(MainGame.Instance.chrome.left.quest);
            TaskView view = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.TASKVIEW_DIALOG).content.GetComponentInChildren<TaskView>();
            view.itemBorder.GetComponentsInChildren<TaskItem>().Single(i => i.number.text == "0/1").button.gameObject.SendMessage("OnClick");
            var tutorial = (TutorialProxy)SELSAVIO.MVC.Facade.Instance.RetrieveProxy(TutorialProxy.NAME);
            game.Pump(() => tutorial.CurrentTask is BuildingQuestTutorialTask && TutorialView.Instance.CurrentStep.Highlights != null);
            TutorialSlotTargetMarker marker = Object.FindObjectOfType<TutorialSlotTargetMarker>();
            Assert.Equal("QuestTutorialSlot", TutorialView.Instance.CurrentStep.Highlights.Single().TargetID);
            Assert.Equal("QuestTutorialSlot", marker.ID);
            Assert.True(marker.GetComponent<Slot>().isGround);
            // Its highlight comes to stand, on the tutorial's camera, where the city's camera shows the ground.
            Camera tutorialCamera = TutorialView.Instance.GetComponentInParent<UIRoot>().GetComponentInChildren<Camera>();
            Camera cityCamera = MainGame.Instance.city.GetComponentInChildren<Camera>();
            Transform highlight = TutorialView.Instance.transform.Find("SlotHighlight(Clone)");
            game.Pump(() => Vector2.Distance(tutorialCamera.WorldToScreenPoint(highlight.position), cityCamera.WorldToScreenPoint(marker.Collider.bounds.center)) < 1);

            // A finger on the highlighted ground (the touch plug-in's tap, and NGUI's click on its collider): the next step
            // highlights the hospital in the build list that the tap opens.
            StartedGame.TapCity(marker.GetComponent<Slot>().Building);
            game.Pump(() => TutorialView.Instance.CurrentStep.Highlights != null && TutorialView.Instance.CurrentStep.Highlights.Single().TargetID == "BuildListItem_hospital");
            Assert.NotNull(GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.CREATE_BUILDING));
            tutorial.StopCurrentTask();
            TutorialView.Instance.Clear();
            GKFrameManager.Instance.Hide(WindowID.CREATE_BUILDING);
        }

        [Fact]
        public void ANewHospitalIsIntroducedOnceByTheSmallTutorial()
        {
            // A hospital built (off its usual slot, which the goto test builds on): the small-tutorial
            // monitor's check on the building's update speaks of it.
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 50, type_id = (int)BuildingConstants.HOSPITAL, level = 1, slot = 14 });
            TutorialSpeechBoxQuickWindow box = null;
            game.Pump(() => (box = QuickWindow.instance.GetComponentInChildren<TutorialSpeechBoxQuickWindow>()) != null && box.Label.text == "fte.unlock.dialogue.hospital".T());
            var tutorial = (TutorialProxy)SELSAVIO.MVC.Facade.Instance.RetrieveProxy(TutorialProxy.NAME);
            Assert.IsType<HospitalTutorialTask>(tutorial.CurrentTask);

            // A tap on the speech box ends it; the next update of the hospital starts it no more.
            box.Button.gameObject.SendMessage("OnClick");
            game.Pump(() => tutorial.CurrentTask == null && !QuickWindow.instance.IsShowUI);
            CityProxy.Instance.SeedBuilding(new ApiBuildingVO { building_id = 50, type_id = (int)BuildingConstants.HOSPITAL, level = 1, slot = 14 });
            EngineLoop.RunFrame();
            Assert.Null(tutorial.CurrentTask);
        }

        private static GetAllianceTaskListVO TimeTasks(int status, int now)
        {
            return new GetAllianceTaskListVO { refresh = now + 3600,
                list = new List<ApiAllianceTaskVO> { new ApiAllianceTaskVO { pos = 1, mid = 1, status = status, time = 600, reward_list = "{{2,1,500,1}}", alliance_reward = "{}" } },
                gds_list = new List<GDSAllianceTaskVO> { new GDSAllianceTaskVO { type = 1, main_type = (int)AllianceTaskDailyRewardsType.PERSONAL, reward_list = "{}" } } };
        }

        [Fact]
        public void PersonalTimeTaskIsStartedFromItsTab()
        {
            int now = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            game.Answer(16090, body => TimeTasks(0, now));
            game.TapChrome(MainGame.Instance.chrome.left.quest);
            GKWindow window = GKFrameManager.Instance.GKFrame.getOpenWindow(WindowID.TASKVIEW_DIALOG);
            TaskView view = window.content.GetComponentInChildren<TaskView>();
            view.personalLabel.transform.parent.gameObject.SendMessage("OnClick");
            AllianceTaskItem task = null;
            game.Pump(() => (task = view.itemBorder.GetComponentInChildren<AllianceTaskItem>()) != null && task.buttonText.text == "common.begin".T());
            Assert.Equal("500", task.rewardItems[0].number.text.Trim('+', 'x'));

            // Begin: the task's worker starts and the task shows its time left.
            int type = -1;
            game.Answer(16091, body => { type = body.GetProperty("type").GetInt32(); var reply = TimeTasks(1, now);
                return new StartAllianceTaskVO { refresh = reply.refresh, list = reply.list,
                    job = new ApiJobVO { id = 77, type = (int)WorkerType.PERSONAL_QUEST, start_time = now, end_time = now + 600, life_time = 600 } }; });
            task.button.gameObject.SendMessage("OnClick");
            game.Pump(() => task.leftTime.gameObject.activeSelf);
            Assert.Equal((int)AllianceTaskDailyRewardsType.PERSONAL, type);
            Assert.Same(CityProxy.Instance.GetPersonalQuestWorker(), CityProxy.Instance.GetTimeQuestWorker(type));
            Assert.NotNull(CityProxy.Instance.GetPersonalQuestWorker());
            window.CloseWindow();
            EngineLoop.RunFrame();
        }
    }
}
