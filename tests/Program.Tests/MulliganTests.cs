/*
 * Tests GameSystem mulligans for a round with a signed-in member. InGame registers a user, signs
 * in through APIService, loads a two-player round, and marks player 1 as a member with the user's
 * id as alias. SavePlayerStates has to run before UseMulligan: it records the current player's
 * ball position, shot number, remaining distance and state, and the mulligan puts those back. A
 * counted mulligan takes one from the player's count, and a member who has three or fewer left is
 * also charged. The charge is sent to the shot service as a payment, and the service refuses it.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Part 006's mulligan (GameSystem): the state saved before a shot is restored, and a member is charged
// through the shot service's payment, which answers unpaid unless a balance was set.
[Collection("Engine")]
public class MulliganTests
{
    // A game with user "kim" signed in, and two players of whom the first is that member.
    private static void InGame(System.Action<GameHost, GameSystem, PlayerInfo> test)
    {
        using (var game = new GameHost())
        {
            OnlineRecordTests.RegisterUser(game, "kim", "pw1");
            // Clearing the token means the wait below only ends when this login sets a new one.
            GameInfo.UserToken = null;
            APIService.Instance.Login("kim", "pw1");
            // Frames run until the login has stored a token, and the test fails if that does not
            // happen within the limit.
            Assert.True(StandIn.RunUntil(() => GameInfo.UserToken != null, 10));
            GameFiles.Use(root =>
            {
                GameFiles.LoadRound(2);
                PlayerInfo players = PlayerInfo.Instance;
                // Making player 1 a member and giving it the user's id as alias is what makes its
                // mulligans chargeable, and the alias becomes the payment's userId.
                players.SetMember(1, true);
                players.SetAlias(1, "kim");
                GameSystem system = Singleton<GameSystem>.Instance;
                test(game, system, players);
            });
        }
    }

    [Fact]
    public void AMulliganRestoresTheShotBeforeAndChargesAMember()
    {
        InGame((game, system, players) =>
        {
            int used = 0;
            system.SetUseMulliganCallback(() => used++);
            players.SetMulligan(1, 2);
            players.SetBallPosition(1, new Vector3(0f, 0f, -200f));
            players.SetTheNumberOfShot(1, 1);
            players.SetRemainDistance(1, 150f);
            RoundInfo.Instance.NowPlayer = 1;
            // The snapshot is taken while player 1 is current, at shot 1 with 150 left.
            system.SavePlayerStates();

            players.SetBallPosition(1, new Vector3(30f, 0f, -20f));
            players.SetTheNumberOfShot(1, 2);
            players.SetRemainDistance(1, 20f);
            players.SetState(1, Define.PlayerState.SecondShot);
            RoundInfo.Instance.NowPlayer = 2;
            Assert.True(system.CanUseMulliganNow());
            Assert.True(system.UseMulligan());

            Assert.Equal(1, RoundInfo.Instance.NowPlayer);
            Assert.True(players.GetBallPosition(1) == new Vector3(0f, 0f, -200f));
            Assert.Equal(1, players.GetTheNumberOfShot(1));
            Assert.Equal(150f, players.GetRemainDistance(1));
            // The state goes from SecondShot back to TeeShot, which is what it was when the states
            // were saved.
            Assert.Equal(Define.PlayerState.TeeShot, players.GetState(1));
            // The count drops from 2 to 1.
            Assert.Equal(1, players.GetMulligan(1));
            Assert.Equal(1, used);
            // The saved shot is used up.
            Assert.False(system.CanUseMulliganNow());

            var service = game.Server.ShotService;
            // The payment reaches the service asynchronously, so the test runs frames until it
            // arrives.
            Assert.True(StandIn.RunUntil(() => service.Payments.Count == 1, 10));
            JObject payment = service.Payments[0];
            // _user is the account the service sees behind the session token, and userId is player
            // 1's alias; both are the signed-in user here.
            Assert.Equal("kim", (string)payment["_user"]);
            Assert.Equal("kim", (string)payment["userId"]);
            Assert.Equal((int)PAYMENT_TYPE.MULLIGAN, (int)payment["paymentType"]);
            Assert.Equal(1, (int)payment["count"]);
            // No balance was bought: the charge is refused.
            Assert.True(StandIn.RunUntil(() => game.Logged("APIService MINUS_PAYMENT error"), 10));
            // 402 is the HTTP Payment Required status the service sends back for the refused
            // charge.
            Assert.True(game.Logged("status = 402"));

            bool skipped = false;
            system.SetHoleSkipCallback(() => skipped = true);
            // The skip callback has already run when HoleSkip returns.
            system.HoleSkip();
            Assert.True(skipped);
        });
    }

    [Fact]
    public void AGuestAnUncountedMulliganOrOneOfMoreThanThreeLeftIsNotCharged()
    {
        InGame((game, system, players) =>
        {
            system.SetUseMulliganCallback(() => { });
            players.SetMulligan(1, 4);
            players.SetMulligan(2, 1);
            RoundInfo.Instance.NowPlayer = 1;
            system.SavePlayerStates();
            Assert.True(system.UseMulligan());
            Assert.Equal(3, players.GetMulligan(1));

            RoundInfo.Instance.NowPlayer = 2;
            system.SavePlayerStates();
            Assert.True(system.UseMulligan());
            // Player 2 is a guest, so using its last mulligan is never charged.
            Assert.Equal(0, players.GetMulligan(2));
            system.SavePlayerStates();
            // With none left, a fresh snapshot still does not allow another mulligan.
            Assert.False(system.CanUseMulliganNow());

            // Uncounted (a marker's mulligan): the shot is restored, the count kept.
            RoundInfo.Instance.NowPlayer = 1;
            system.SavePlayerStates();
            players.SetTheNumberOfShot(1, 3);
            Assert.True(system.UseMulligan(false));
            Assert.Equal(0, players.GetTheNumberOfShot(1));
            Assert.Equal(3, players.GetMulligan(1));

            // Not after the ball is holed.
            players.SetState(1, Define.PlayerState.HoleEnd);
            system.SavePlayerStates();
            // A player whose state is HoleEnd cannot take a mulligan, even right after a save.
            Assert.False(system.CanUseMulliganNow());

            // The member's next mulligan, with 3 left, is the only charge.
            players.SetState(1, Define.PlayerState.TeeShot);
            system.SavePlayerStates();
            Assert.True(system.UseMulligan());
            var service = game.Server.ShotService;
            Assert.True(StandIn.RunUntil(() => service.Payments.Count > 0, 10));
            // The extra frames give any second payment time to arrive before the test checks there
            // is only one.
            StandIn.RunFrames(10);
            Assert.Single(service.Payments);
        });
    }
}
