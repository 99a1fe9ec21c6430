/// <summary>
/// Defines how a count updates an action's progress and whether the requirement is then met, with
/// three strategies below.
/// </summary>
public interface IUserActionChecker
{
    bool UpdateProgress(UserAction action, int count);
    void Reset(UserAction action);
}
public class UserActionCheckerOneRace : IUserActionChecker
{
    public bool UpdateProgress(UserAction action, int count)
    {
        // Keeps only the latest count: with requirement 3, a count of 2 fails and a count of 4
        // succeeds.
        action.Progress = count;
        return action.Progress >= action.requirement;
    }

    public void Reset(UserAction action)
    {
        action.Progress = 0;
    }
}

public class UserActionCheckerSum : IUserActionChecker
{
    public bool UpdateProgress(UserAction action, int count)
    {
        action.Progress += count;
        return action.Progress >= action.requirement;
    }

    /// <summary>
    /// Progress is left untouched, so this total carries across resets.
    /// </summary>
    public void Reset(UserAction action)
    {
    }
}

public class UserActionCheckerSumOneRace : IUserActionChecker
{
    public bool UpdateProgress(UserAction action, int count)
    {
        // Adds the count, so progress 2 plus 1 meets requirement 3; Reset then zeroes it.
        action.Progress += count;
        return action.Progress >= action.requirement;
    }

    public void Reset(UserAction action)
    {
        action.Progress = 0;
    }
}
