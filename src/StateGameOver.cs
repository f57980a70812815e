/*
 * Ends a match. On team 0 it pays the mission rewards into the savegame, saves, and plays the win
 * screen; any other team gets the lose screen. Both branches report the turn count to analytics.
 * Enter subscribes OnButtonClick to every UI button click and Exit removes it, so replay and
 * continue respond only while this state is active. The win animation is a chain of callbacks: the
 * panel animates in, the three stars drop in, the third star's completion starts the reward
 * drawers, and the last drawer re-shows the hidden buttons.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[Serializable]
public class StateGameOver : FSM.State1Param<int>
{
    public override void Enter(int team)
    {
        // Resets time to normal scale so the tweens and delayed calls below run whatever scale was
        // set before.
        Time.timeScale = 1f;
        var ui = GameFSM.Instance.ui;

        UIButtonClick.onAnyButtonClick += OnButtonClick;

        foreach (var go in GameFSM.Instance.ui.hideStuff)
        {
            go.SetActive(false);
        }

        // Team 0 takes the win branch, and its buttons stay hidden until the reward animation
        // completes.
        if (team == 0)
        {
            foreach (var button in GameFSM.Instance.ui.hideButtons)
            {
                button.gameObject.SetActive(false);
            }

            Savegame savegame = WarRobotsBlackboard.Instance.savegame;
            MissionConfig mission = WarRobotsBlackboard.Instance.mission;
            MissionConfig.Rewards rewards = mission.GetRewards();

            savegame.commanderLvlXP += rewards.commanderXP;
            savegame.softCoins += rewards.softCoins;
            savegame.hardCoins += rewards.hardCoins;
            savegame.mechCoins += rewards.mechCoins;

            // A fragment type already in the savegame has the amount added; a missing type is
            // first assigned the amount, so no starting value is needed.
            foreach (var rewardFragments in rewards.fragments)
            {
                if (savegame.mechFragments.Contains(rewardFragments.mechType))
                {
                    savegame.mechFragments.d[rewardFragments.mechType] += rewardFragments.amount;
                }
                else
                {
                    savegame.mechFragments.d[rewardFragments.mechType] = rewardFragments.amount;
                }
            }

            if (!savegame.missionCompletesData.Contains(mission.name))
            {
                savegame.missionCompletesData[mission.name] = new Savegame.MissionCompletedData();
            }

            // Raises the stored stars to at least 3 and keeps any higher value already saved.
            savegame.missionCompletesData[mission.name].stars = Mathf.Max(savegame.missionCompletesData[mission.name].stars, 3);

            savegame.Save();

            // Stars are hidden and drawers configured before the panel is activated, so the panel
            // first appears in its starting state.
            PrepareWinUIAnimation(rewards);

            ui.winUI.SetActive(true);

            WarRobotsTools.AnimateIn(ui.winUI.transform, () =>
            {
                DoWinUIAnimation(() =>
                {
                    foreach (var button in GameFSM.Instance.ui.hideButtons)
                    {
                        button.gameObject.SetActive(true);
                    }
                });
            });

            AnalyticsManager.Instance.MissionCompleted(GameFSM.Instance.stateChangeTeam.turn);
        }
        else
        {
            ui.loseUI.SetActive(true);
            WarRobotsTools.AnimateIn(ui.loseUI.transform, null);

            AnalyticsManager.Instance.MissionFailed(GameFSM.Instance.stateChangeTeam.turn);
        }
    }

    public override void Exit()
    {
        UIButtonClick.onAnyButtonClick -= OnButtonClick;
    }

    void PrepareWinUIAnimation(MissionConfig.Rewards rewards)
    {
        foreach (var star in GameFSM.Instance.ui.starsOn)
        {
            star.SetActive(false);
        }

        foreach (var drawer in GameFSM.Instance.ui.rewardDrawers)
        {
            drawer.Configure(rewards, true);
        }
    }

    void DoWinUIAnimation(Action _onDone)
    {
        var starsOn = GameFSM.Instance.ui.starsOn;

        // Needs at least three entries in starsOn and starsOnParticles. Star i shrinks from 20x to
        // 1x over 0.25s and fades in over 0.12s, both delayed by i*0.4s, so the stars land at
        // 0.25, 0.65 and 1.05 seconds.
        for (int i = 0; i < 3; i++)
        {
            // Holds a copy of i for the completion callback, because the captured loop variable
            // would read 3 by the time the callback runs.
            int starIdx = i;

            starsOn[i].SetActive(true);
            starsOn[i].transform.localScale = Vector3.one * 20f;

            var img = starsOn[i].GetComponent<Image>();
            Color col = img.color;
            col.a = 0;
            img.color = col;

            img.DOFade(1.0f, 0.12f).SetDelay(i * 0.4f).SetEase(Ease.InCubic);
            
            // Only the first pass schedules sounds: nested 0.4s delays play the medal sound at 0,
            // 0.4 and 0.8 seconds, one for each star's start.
            if (i == 0)
            {
                SoundManager.Play(GameFSM.Instance.ui.medalFx);
                WarRobotsBlackboard.Instance.DoAfterSeconds(0.4f, () =>
                {
                    SoundManager.Play(GameFSM.Instance.ui.medalFx);
                    WarRobotsBlackboard.Instance.DoAfterSeconds(0.4f, () =>
                    {
                        SoundManager.Play(GameFSM.Instance.ui.medalFx);
                    });
                });
            }

            starsOn[i].transform.DOScale(Vector3.one, 0.25f).SetDelay(i * 0.4f).SetEase(Ease.InCubic)
                .OnComplete(() =>
                {
                    GameFSM.Instance.ui.starsOnParticles[starIdx].Play();
                    if (starIdx == 2)
                    {
                        int j = 0;
                        RewardDrawer lastAnimatedDrawer = null;
                        // Only active drawers animate, staggered 0.375s apart from 0.5s, so three
                        // drawers start at 0.5, 0.875 and 1.25 seconds.
                        foreach (RewardDrawer drawer in GameFSM.Instance.ui.rewardDrawers.Where(_rewardDrawer => _rewardDrawer.gameObject.activeSelf))
                        {
                            drawer.Animate(0.5f + j * 0.375f);
                            lastAnimatedDrawer = drawer;
                            j++;
                        }

                        // The last drawer carries _onDone, which re-shows the buttons; with no
                        // active drawer it runs immediately.
                        if (lastAnimatedDrawer != null)
                        {
                            lastAnimatedDrawer.onAnimDone = _onDone;
                        }
                        else
                        {
                            _onDone.SafeInvoke();
                        }
                    }
                });
        }
    }

    void OnButtonClick(string _id, UIButtonClick _button)
    {
        // Replay spends the mission's battery cost before reloading the same mission; ids other
        // than these two are ignored.
        if (_id == "replay")
        {
            WarRobotsBlackboard.Instance.savegame.Batteries.Consume(WarRobotsBlackboard.Instance.mission.batteriesRequired);
            MenuStateMap.LoadBlackboardMission();
        }
        else if (_id == "continue")
        {
            SceneLoader.LoadScene("Scene_Menu", false, null);
        }
    }
}
