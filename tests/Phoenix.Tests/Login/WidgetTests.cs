/*
 * Drives two UI widgets through the engine loop. A countdown renderer under a subscription
 * provider is fed successive timer data against a server clock set by the session's welcome. A
 * battery gauge writes the device's charge into an animator parameter.
 */
using System;
using phoenix.battery;
using phoenix.time;
using solnerex.core.data.composition;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Login
{
    /// The countdown to a time on the server's clock, and the battery gauge.
    public class WidgetTests : SessionTest
    {
        [Fact]
        public void ACountdownShowsTheTimeLeftOnTheServersClockThenFiresItsEvent()
        {
            // The server clock is set thirty days behind the local one, so a deadline 74 hours
            // past it reads as "3 days left" (74 / 24 is about 3.08) only when counted from server
            // time; against the local clock it would already be past.
            var serverNow = DateTimeOffset.UtcNow.AddDays(-30).ToUnixTimeMilliseconds();
            Session.Welcomed(new string[0], serverNow);
            var provider = Create<SubscriptionProvider>();
            var timer = new GameObject("timer");
            timer.transform.SetParent(provider.transform);
            var renderer = timer.AddComponent<CountdownTimerRenderer>();
            Set(renderer, "longLabel", "{0} days left");
            var expired = 0;
            var onExpired = new UnityEvent();
            onExpired.AddListener(() => expired++);
            Set(renderer, "onTimeExpired", onExpired);

            provider.Data = new DataComposition(new CountdownTimerData(serverNow + (long)TimeSpan.FromHours(74).TotalMilliseconds));
            Frames(2);
            Assert.Equal("3 days left", timer.GetComponent<Text>().text);

            provider.Data = new DataComposition(new CountdownTimerData(TimeSpan.FromHours(2)));
            Assert.True(EngineLoop.RunUntil(() => timer.GetComponent<Text>().text.StartsWith("1:59:")));
            Assert.Equal(0, expired);

            // A deadline 300 ms ahead must fire onTimeExpired exactly once; the three extra frames
            // check that it does not fire again and that the label is cleared.
            provider.Data = new DataComposition(new CountdownTimerData(Session.ServerTimeNow() + TimeSpan.FromMilliseconds(300)));
            Assert.True(EngineLoop.RunUntil(() => expired > 0));
            Frames(3);
            Assert.Equal(1, expired);
            Assert.Equal(string.Empty, timer.GetComponent<Text>().text);
        }
    
        [Fact]
        public void TheBatteryGaugeFollowsTheDevicesCharge()
        {
            var gauge = Create<BatteryFill>();
            var animator = gauge.gameObject.AddComponent<Animator>();
            Set(gauge, "animator", animator);
            animator.SetFloat("Blend", -5f);
            Frames(2);
            var charge = SystemInfo.batteryLevel;
            // A negative batteryLevel means the charge is unknown, and the gauge is then expected
            // to sit at 1, full; the -5 set beforehand proves the gauge overwrote the parameter.
            Assert.Equal(charge < 0 ? 1f : charge, animator.GetFloat("Blend"), 2);
        }
    }
}
