/*
 * Static helpers that convert a turn count to a calendar date and search
 * OperationObjectController's operation objects by build type.
 */
using System.Collections.Generic;

internal static class GameUtil
{
    public static Date GetDateByTurnCount(int turnCount)
    {
        // Twelve turns per year, both counted from 1: turn 0 is year 1 month 1, and turn 13 is
        // year 2 month 2.
        int year = turnCount / 12 + 1;
        int month = turnCount % 12 + 1;

        return new Date() { Year = year, Month = month };
    }

    public static bool HasBuilt(OperationObjectBuildType buildType)
    {
        List<OperationObject> objs = OperationObjectController.Singleton.OperationObjects;

        for (int i = 0; i < objs.Count; i++)
        {
            OperationObjectData d = objs[i].Data;

            if (buildType == d.BuildType)
                return true;
        }
        return false;
    }

    public static bool IsBuilding(OperationObjectBuildType buildType)
    {
        List<OperationObject> objs = OperationObjectController.Singleton.OperationObjects;

        for (int i = 0; i < objs.Count; i++)
        {
            OperationObjectData d = objs[i].Data;

            // Only objects still in the Building state count, matched on TargetType rather than
            // BuildType.
            if (d.State == OperationObjectState.Building && d.TargetType == buildType)
                return true;
        }
        return false;
    }

    public class Date
    {
        public int Year { get; set; }
        public int Month { get; set; }
    }
}
