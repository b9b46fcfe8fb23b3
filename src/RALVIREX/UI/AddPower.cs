/*
 * Keeps the player's power (stamina) regenerating at one point per FixedValue.PowerRecoverTime
 * seconds while below the limit, both live and across time away. Update counts seconds into the
 * current period and publishes the remaining seconds as "powerTime". When a period completes, it
 * adds a point to PlayerInfo. On pause or focus loss, the elapsed part of the period is saved into
 * PlayerInfo.powerTime as a tick-count timestamp. On resume, Init credits every whole period that
 * passed. The local power and powerLimit fields cache PlayerInfo and are refreshed only by Init
 * and by the "Power" and "powerLimit" messages.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using LorveRo.UI;
using LorveRo.Message;
using Ralvirex.UI;
using Ralvirex;

namespace Ralvirex.UI
{
    public class AddPower : MonoBehaviour
    {
        private int power = 0;
        private int powerLimit = 0;
        /// <summary>
        /// Seconds elapsed in the current recovery period.
        /// </summary>
        private float durcation = 0f;
        /// <summary>
        /// newValue and oldValue make sure "powerTime" is published only when the whole-second
        /// countdown changes.
        /// </summary>
        int newValue = 0;
        int oldValue = 0;
        bool isInit = false;
        private void Awake()
        {
            MessageCenter<object>.Instance.SubScription("Power", PowerHandleMessage);
            MessageCenter<object>.Instance.SubScription("powerLimit", PowerLimitHandleMessage);
        }

        private void Init()
        {
            power = PlayerInfo.Instance.power;
            powerLimit = PlayerInfo.Instance.powerLimit;
            // Masking with int.MaxValue keeps the tick count non-negative after it wraps.
            int now = Environment.TickCount & int.MaxValue;
            int durTime = now - PlayerInfo.Instance.powerTime;
            // A non-positive difference fills power up to the limit. The expression keeps the
            // larger of power and powerLimit.
            if (durTime <= 0)
            {
                PlayerInfo.Instance.power = (powerLimit>power) ? powerLimit : power;
                power = PlayerInfo.Instance.power;
                return;
            }
            int durSeconds = durTime / 1000;
            int periods = durSeconds / FixedValue.PowerRecoverTime;
            // Example: 800 s away, power 5, limit 10 gives periods 2 and 7 < 10, so power becomes
            // 7 with 80 s carried in durcation. If instead periods plus power reached 10, power is
            // set to the limit and the partial period is dropped.
            if ((periods + power) >= powerLimit)
            {
                PlayerInfo.Instance.power = (powerLimit > power) ? powerLimit : power;
                durcation = 0;
                power = PlayerInfo.Instance.power;
                return;
            }
            PlayerInfo.Instance.power += periods;
            durcation = durSeconds % FixedValue.PowerRecoverTime;
            // The credited periods are used up: the next Init (focus and pause both call it) counts from here.
            PlayerInfo.Instance.powerTime = now - (int)durcation * 1000;
            power = PlayerInfo.Instance.power;
        }

        private void OnDestroy()
        {
            MessageCenter<object>.Instance.UnSubScription("Power", PowerHandleMessage);
            MessageCenter<object>.Instance.UnSubScription("powerLimit", PowerLimitHandleMessage);
        }

        private void Update()
        {
            // Compares against the cached power, which the PlayerInfo increment below does not
            // update.
            if (power >= powerLimit)
            {
                return;
            }
            if((int)durcation > FixedValue.PowerRecoverTime)
            {
                return;
            }
            // At the start of each period, the current tick count is stamped as the period's start
            // time.
            if (durcation == 0f)
            {
                PlayerInfo.Instance.powerTime = Environment.TickCount & int.MaxValue;
            }
            // Remaining seconds, for example 360 - 45 = 315 when 45 s have passed.
            newValue = FixedValue.PowerRecoverTime - (int)durcation;
            if (newValue != oldValue)
            {
                oldValue = newValue;
                MessageCenter<object>.Instance.Publisher("powerTime", null, newValue);
            }
            // Whole seconds equal to the period means one point is earned; the counter restarts
            // from zero.
            if ((int)durcation == FixedValue.PowerRecoverTime)
            {
                durcation = 0;
                PlayerInfo.Instance.power++;
            }
            else
            {
                durcation += Time.deltaTime;
            }
            
        }

        void PowerHandleMessage(object sender, object args)
        {
            // Both handlers cast args to int, so a non-int payload throws InvalidCastException.
            power = (int)args;
        }
        void PowerLimitHandleMessage(object sender, object args)
        {
            powerLimit = (int)args;
        }

        void OnApplicationFocus(bool hasFocus) 
        {
            if(hasFocus)
            {
                Init();
            }
            else
            {
                // At or above the limit, powerTime is cleared to 0, so Init later measures from 0
                // to now and fills power to the limit.
                if(PlayerInfo.Instance.power >= PlayerInfo.Instance.powerLimit)
                {
                    PlayerInfo.Instance.powerTime = 0;
                }
                else
                {
                    // Back-dates the stamp by the seconds already spent in the current period, so
                    // that Init counts them toward the next point.
                    PlayerInfo.Instance.powerTime = Environment.TickCount - (int)durcation *1000;
                }
            }
        }

        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                // Same save logic as losing focus; a resume runs Init to credit the time away.
                if (PlayerInfo.Instance.power >= PlayerInfo.Instance.powerLimit)
                {
                    PlayerInfo.Instance.powerTime = 0;
                }
                else
                {
                    PlayerInfo.Instance.powerTime = Environment.TickCount - (int)durcation * 1000;
                }
            }
            else
            {
                Init();
            }
        }
    }
    
    
}
