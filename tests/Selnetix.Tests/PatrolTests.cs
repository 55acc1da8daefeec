/*
 * Fills the shared PatrolHelper with two route lines and two guard groups, then checks its door
 * and name lookups. East holds doors A and B, west holds B and C, and person 7 is in both groups,
 * so the lookups face shared members. Load replaces both lists on every call, so each test starts
 * from the same data.
 */
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.PatrolManager;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>
    /// 055: PatrolHelper's lookups over the route lines, guard groups and plans it holds. Its Query
    /// methods answer through YKTCmdHelper, whose replies log through WPF, and the patrol report
    /// (PatrolBOMRecord) needs WPF for every point it lists, so neither runs under Mono.
    /// </summary>
    public class PatrolTests
    {
        /// <summary>
        /// C has the same number as A but a different ObjectType, so it counts as a separate door.
        /// </summary>
        static readonly IdentityGUID A = new IdentityGUID(ObjectType.Door, 1), B = new IdentityGUID(ObjectType.Door, 2), C = new IdentityGUID(ObjectType.BHCommDoor, 1);

        static PatrolHelper Load()
        {
            var east = new PatrolRouteLine { ID = 1, Name = "east" };
            var west = new PatrolRouteLine { ID = 2, Name = "west" };
            foreach (var d in new[] { A, B }) east.DoorList.Add(new PatrolPointInfo { DoorGUID = d });
            foreach (var d in new[] { B, C }) west.DoorList.Add(new PatrolPointInfo { DoorGUID = d });
            var night = new PatrolUserGroup { ID = 1, Name = "night" };
            var day = new PatrolUserGroup { ID = 2, Name = "day" };
            night.PersonnelList.Add(7);
            day.PersonnelList.Add(7);
            day.PersonnelList.Add(8);
            var helper = PatrolHelper.Single;
            helper.PatrolRouteLineList = new List<PatrolRouteLine> { east, west };
            helper.PatrolUserGroupList = new List<PatrolUserGroup> { night, day };
            return helper;
        }

        [Fact]
        public void PlanDoors_AreTheDoorsOfItsLoadedRouteLines_EachOnce()
        {
            var helper = Load();
            var plan = new PatrolPlan();
            foreach (var id in new[] { 1, 2, 9 }) plan.RouteLineList.Add(new PatrolRouteLinePlan { RouteLineID = id });

            var doors = helper.GetRouteLineDoorListByPlan(plan);

            Assert.True(doors.SetEquals(new[] { A, B, C }), string.Join(",", doors));
            // A null plan yields an empty set instead of throwing.
            Assert.Empty(helper.GetRouteLineDoorListByPlan(null));
        }

        [Fact]
        public void GroupAndRouteNames_AreTheFirstThatHoldThePersonOrDoor_ElseEmpty()
        {
            var helper = Load();

            // Person 7 is in both groups, and night, which is listed first, wins.
            Assert.Equal("night", helper.GetUserGroupName(7));
            Assert.Equal("day", helper.GetUserGroupName(8));
            // An unknown person gives an empty string, not null.
            Assert.Equal("", helper.GetUserGroupName(9));
            // B is on both lines, and east, which is listed first, wins.
            Assert.Equal("east", helper.GetRouteLineName(B));
            Assert.Equal("west", helper.GetRouteLineName(C));
            Assert.Equal("", helper.GetRouteLineName(new IdentityGUID(ObjectType.Door, 3)));
        }
    }
}
