/*
 * Builds the first-time tutorial as an ordered list of 43 steps that the tutorial proxy plays one
 * by one. Each step either shows localized speech text or highlights a UI or scene target found by
 * its marker ID. Many steps also send a notification when they start, or wait for a named
 * notification before they are ready. A repeated building pattern moves the city camera to a slot,
 * then highlights the slot, the build-list entry, the build button and the free-build button,
 * where the worker-finished notification can end the step. The step numbers set here are what the
 * proxy reports to the game server as progress.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;
using GKServer;
using SELSAVIO.I18N;


/// <summary>
/// The base type is a list of steps, so each Add call appends at the end. The order of the Add
/// calls is therefore the order the player sees and the order of the indexes the proxy walks.
/// </summary>
public class NewFTETutorialTask : TutorialTaskVO
{

    public NewFTETutorialTask()
    {

        // Numbers steps from 1 upward through step++, so the first step is 1 and the last is 43.
        // The proxy reports only steps numbered above zero, so inserting or removing a step shifts
        // every later number sent to the server.
        int step = 1;
        // Opening step: it sends initializeIntro as it starts and waits for introReady, so the
        // intro is set up before the first speech text shows.
        Add(new TutorialStepVO()
        {
            step = step++,
            SpeechText = string.Format(SELSAVIO.I18N.I18n.T("fte.1")),
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                SendOnStepStart = new Notification("initializeIntro"),
                WaitBeforeStepReady = "introReady"
            }
        });

        Add(new TutorialStepVO()
        {
            step = step++,
            SpeechText = string.Format(SELSAVIO.I18N.I18n.T("fte.2")),
        });

        // Sends hideCitySmoke as this speech step starts.
        Add(new TutorialStepVO()

        {
            step = step++,
            SpeechText = string.Format(SELSAVIO.I18N.I18n.T("fte.3")),
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                SendOnStepStart = new Notification("hideCitySmoke")
            }
        });

        // Step 4 starts the first pass of the build pattern. The helper moves the camera toward
        // slot 101 over 2 seconds and waits for cityMoveToSlotComplete before the slot highlight
        // is ready; the highlight uses the Slot prefab and is flagged as not a mesh renderer.
        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    TargetID = "LoggingcampSlot",
                    Clickable = true,
                    PrefabID = "Slot",
                    IsMeshRenderer = false,
                },
            },
            Notifications = CreateMoveSlotStepNotificationsVO(101, 2),
        });

        // Step 5 targets the ID that TutorialBuildingItemMarker builds from BuildListItem_ plus
        // the building's type name, so it matches only the entry whose type name is loggingcamp.
        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    TargetID = "BuildListItem_loggingcamp",
                    Clickable = true,
                }
            },
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                WaitBeforeStepReady = "cityMoveToSlotComplete"
            }
        });

        // Step 6 only highlights the build button; it sends nothing and waits for nothing.
        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {

                    TargetID = "BuildButton",
                    Clickable = true,
                }
            }
        });

        // Step 7 waits for show_free_noti before the free-build highlight is ready. If the proxy
        // is told this step was completed by notification, it compares the following steps'
        // CompleteStepIfReceived with finishworker and also skips each directly following step
        // that names the same value.
        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {

                    TargetID = "FreeBuild",
                    Clickable = true,
                    UseWidgetBounds = true
                }
            },
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                WaitBeforeStepReady = "show_free_noti",
                CompleteStepIfReceived = "finishworker"
            }
        });

        // Speech step 8 separates the logging camp pass from the barracks pass.
        Add(new TutorialStepVO()
        {
            step = step++,
            SpeechText = string.Format(SELSAVIO.I18N.I18n.T("fte.4"))
        });

        // Step 9 repeats the build pattern for the barracks, moving to slot 6 with the same
        // 2-second move time.
        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {

                    TargetID = "BarracksSlot",
                    Clickable = true,
                    PrefabID = "Slot",
                    IsMeshRenderer = false,
                }
            },
            Notifications = CreateMoveSlotStepNotificationsVO(6, 2),
        });
        // Step 10 waits for cityMoveToSlotComplete, the same event step 9 waits on, before the
        // barracks list entry is highlighted.
        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    TargetID = "BuildListItem_barracks",
                    Clickable = true,
                }
            },
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                WaitBeforeStepReady = "cityMoveToSlotComplete"
            }
        });
        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    TargetID = "BuildButton",
                    Clickable = true,
                }
            },
        });

        // Steps 12 and 17 copy step 7 exactly. A change to the free-build flow has to be made in
        // all three, and in the castle variant at step 37.
        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    TargetID = "FreeBuild",
                    Clickable = true,
                    UseWidgetBounds = true
                }
            },
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                WaitBeforeStepReady = "show_free_noti",
                CompleteStepIfReceived = "finishworker"
            }
        });

        Add(new TutorialStepVO()

        {
            step = step++,
            SpeechText = string.Format(SELSAVIO.I18N.I18n.T("fte.5")),

        });

        // Step 14 starts the farm pass at slot 102; steps 15 to 17 mirror the barracks steps 10 to
        // 12.
        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    TargetID = "FarmSlot",
                    Clickable = true,
                    PrefabID = "Slot",
                    IsMeshRenderer = false,
                }
            },
            Notifications = CreateMoveSlotStepNotificationsVO(102, 2),
        });
        Add(new TutorialStepVO()

        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    TargetID = "BuildListItem_farm",
                    Clickable = true,
                }
            },
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                WaitBeforeStepReady = "cityMoveToSlotComplete"
            }
        });
        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    TargetID = "BuildButton",
                    Clickable = true,
                }
            },
        });

        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    TargetID = "FreeBuild",
                    Clickable = true,
                    UseWidgetBounds = true
                }
            },
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                WaitBeforeStepReady = "show_free_noti",
                CompleteStepIfReceived = "finishworker"
            }
        });

        Add(new TutorialStepVO()
        {
            step = step++,
            SpeechText = string.Format(SELSAVIO.I18N.I18n.T("fte.6")),
        });

        // Step 19 sends OPEN_BARRACK and waits for MenuListShowComplete, so the circle menu is
        // open before slot2 is highlighted. TutorialCircleMenuItemMarker builds this ID by
        // prefixing CircleMenu_ to the name of the item's grandparent transform.
        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {

                    TargetID = "CircleMenu_slot2",
                    Clickable = true
                }
            },
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                SendOnStepStart = new Notification("OPEN_BARRACK"),
                WaitBeforeStepReady = "MenuListShowComplete"
            }
        });
        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {

                    TargetID = "TrainTroopsButton",
                    Clickable = true
                }
            }
        });
        // Step 21 waits for the worker end-time notification from WorkerNotication before the
        // collect button is highlighted.
        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {

                    TargetID = "CollectTroopsButton",
                    Clickable = true,
                    UseWidgetBounds = true
                }
            },
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                WaitBeforeStepReady = WorkerNotication.WORKER_REACH_ENDTIME
            }
        });
        Add(new TutorialStepVO()
        {
            step = step++,
            SpeechText = string.Format(SELSAVIO.I18N.I18n.T("fte.7"))
        });
        Add(new TutorialStepVO()
        {
            step = step++,
            SpeechText = string.Format(SELSAVIO.I18N.I18n.T("fte.8"))
        });

        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    TargetID = "SwitchToWorldButton",
                    Clickable = true
                }
            },
        });

        // Step 25 shows fte.9 only after SWITCH_WORLD_OK, so the speech follows the world switch
        // clicked in step 24.
        Add(new TutorialStepVO()
        {
            step = step++,
            SpeechText = string.Format(SELSAVIO.I18N.I18n.T("fte.9")),
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                WaitBeforeStepReady = "SWITCH_WORLD_OK"
            }
        });

        // Step 26 sends gotoExploreFogCell and waits for gotoExploreFogCellOk before highlighting
        // the cell, so the world view is placed first.
        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    TargetID = "ExploreSmogCell",
                    Clickable = true
                }
            },
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                SendOnStepStart = new Notification("gotoExploreFogCell"),
                WaitBeforeStepReady = "gotoExploreFogCellOk"
            }
        });

        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {

                    TargetID = "CircleMenu_slot1",
                    Clickable = true
                }
            },
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                WaitBeforeStepReady = "MenuListShowComplete"
            }
        });
        Add(new TutorialStepVO()
        {
            step = step++,
            SpeechText = string.Format(SELSAVIO.I18N.I18n.T("fte.10"))
        });
        // Steps 29 and 30 repeat the cell and circle-menu clicks of steps 26 and 27, this time
        // without sending the move notification. Step 31 then highlights SendTroops.
        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    TargetID = "ExploreSmogCell",
                    Clickable = true
                }
            },
        });

        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {

                    TargetID = "CircleMenu_slot1",
                    Clickable = true
                }
            },
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                WaitBeforeStepReady = "MenuListShowComplete"
            }
        });

        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    TargetID = "SendTroops",
                    Clickable = true
                }
            },
        });
        // Step 32 sends GOTO_SELF_MAP_CASTLE and shows fte.11 once GOTO_SELF_MAP_CASTLE_OK
        // arrives.
        Add(new TutorialStepVO()
        {
            step = step++,
            SpeechText = string.Format(SELSAVIO.I18N.I18n.T("fte.11")),
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                SendOnStepStart = new Notification("GOTO_SELF_MAP_CASTLE"),
                WaitBeforeStepReady = "GOTO_SELF_MAP_CASTLE_OK"
            }
        });

        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {
                    TargetID = "SwitchToCityButton",
                    Clickable = true
                }
            },
        });
        // After the switch back to the city at step 33, step 34 waits for
        // cityAdjustCameraComplete. From this step on, speech steps use the translated text
        // directly instead of passing it through string.Format.
        Add(new TutorialStepVO()
        {
            step = step++,
            SpeechText = SELSAVIO.I18N.I18n.T("fte.12"),
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                WaitBeforeStepReady = "cityAdjustCameraComplete"
            }
        });

        // Step 35 opens the castle menu by notification and waits for the menu list before
        // highlighting slot1.
        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {

                    TargetID = "CircleMenu_slot1",
                    Clickable = true
                }
            },
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                SendOnStepStart = new Notification("openCastleMenu"),
                WaitBeforeStepReady = "MenuListShowComplete"
            }
        });
        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {

                    TargetID = "BuildButton",
                    Clickable = true
                }
            },
        });
        // Step 37 is the only free-build step that sets WorkerType, to 10; otherwise it matches
        // steps 7, 12 and 17.
        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {

                    TargetID = "FreeBuild",
                    Clickable = true,
                    UseWidgetBounds = true
                }
            },
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                CompleteStepIfReceived = "finishworker",
                WaitBeforeStepReady = "show_free_noti",
                WorkerType = 10
            }
        });

        Add(new TutorialStepVO()
        {
            step = step++,
            SpeechText = SELSAVIO.I18N.I18n.T("fte.13")
        });
        Add(new TutorialStepVO()
        {
            step = step++,
            SpeechText = SELSAVIO.I18N.I18n.T("fte.14")
        });
        // Steps 40 to 42 walk through the quest HUD: the portrait, then the recommended quest
        // item, then closing the dialog.
        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {

                    TargetID = "QuestHUDPortrait",
                    Clickable = true
                }
            },
        });
        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {

                    TargetID = "RecommendedQuestItemButton",
                    Clickable = true
                }
            },
        });
        Add(new TutorialStepVO()
        {
            step = step++,
            Highlights = new List<TutorialStepVO.HighlightVO>()
            {
                new TutorialStepVO.HighlightVO()
                {

                    // This is the only highlight given an Angle, 180. It waits for
                    // taskViewClaimItemTransitionComplete before it is ready.
                    TargetID = "DialogCloseButton",
                    Angle = 180,
                    Clickable = true
                }
            },
            Notifications = new TutorialStepVO.NotificationsVO()
            {
                WaitBeforeStepReady = "taskViewClaimItemTransitionComplete"
            }
        });

        // Final step 43. On the next advance the proxy's index reaches the list count, so it
        // reports 43 and stops the task.
        Add(new TutorialStepVO()
        {
            step = step++,
            SpeechText = SELSAVIO.I18N.I18n.T("fte.15")
        });



    }
    // Used to reduce duplication.
    private static TutorialStepVO.NotificationsVO CreateMoveSlotStepNotificationsVO(int targetSlot, float time = 2f)
    {
        // Each slot-move step gets a new NotificationsVO that holds a MoveSlotNotication for the
        // given slot and time, paired with the wait on cityMoveToSlotComplete. All three callers
        // pass 2 for the time.
        return new TutorialStepVO.NotificationsVO()
        {
            SendOnStepStart = new MoveSlotNotication(targetSlot, time),
            WaitBeforeStepReady = "cityMoveToSlotComplete"
        };
    }
}
