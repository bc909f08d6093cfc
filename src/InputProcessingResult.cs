/*
 * Carries the outcome of processing one game input: the actions performed, plus a separate list
 * for each kind of event they triggered, such as failed moves, broken locks, cleared objectives,
 * deaths and sickness changes. The constructor stores the given lists by reference. The query
 * methods only read list counts or scan Actions by type, so every list must be non-null before a
 * query is called.
 */
using System.Collections.Generic;

public class InputProcessingResult
{
    /// <summary>
    /// Holds every performed action; the type-based queries below scan only this list.
    /// </summary>
    public readonly List<GameOcurrence> Actions;
    public readonly List<FailedSquareMovement> FailedMovements;
    public readonly List<ConditionLockBroke> BrokenLocks;
    public readonly List<ObjectiveCleared> ClearedObjectives;
    public readonly List<PathBlockerClosed> ClosedPathBlockers;
    public readonly List<SquareDied> Deaths;
    public readonly List<SicknessHit> SicknessHits;
    public readonly List<Wakeup> wakeups;
    public readonly List<SicknessCured> curedSicknesses;
    public readonly List<GotSick> sicknessesCaught;
    public readonly List<FellAsleep> sleeps;
    public readonly List<UsedPillow> usedPillows;

    public InputProcessingResult(List<GameOcurrence> Actions,
                                 List<FailedSquareMovement> FailedMovements, 
                                 List<ConditionLockBroke> BrokenLocks,
                                 List<ObjectiveCleared> ClearedObjectives,
                                 List<PathBlockerClosed> ClosedPathBlockers,
                                 List<SquareDied> Deaths,
                                 List<SicknessHit> SicknessHits,
                                 List<Wakeup> wakeups, 
                                 List<SicknessCured> curedSicknesses,
                                 List<GotSick> sicknessesCaught, 
                                 List<FellAsleep> sleeps, 
                                 List<UsedPillow> usedPillows)
    {
        this.Actions = Actions;
        this.FailedMovements = FailedMovements;
        this.BrokenLocks = BrokenLocks;
        this.ClearedObjectives = ClearedObjectives;
        this.ClosedPathBlockers = ClosedPathBlockers;
        this.Deaths = Deaths;
        this.SicknessHits = SicknessHits;
        this.wakeups = wakeups;
        this.curedSicknesses = curedSicknesses;
        this.sicknessesCaught = sicknessesCaught;
        this.sleeps = sleeps;
        this.usedPillows = usedPillows;
    }

    public int NumberOfClearedObjectives()
    {
        return ClearedObjectives.Count;
    }

    public bool WasAnyActionPerformed()
    {
        return Actions.Count > 0;
    }

    /// <summary>
    /// Linear scan that stops at the first Movement action; an empty Actions list gives false.
    /// </summary>
    public bool WasAnyMovementPerformed()
    {
        for (int i = 0; i < Actions.Count; i++)
        {
            if (Actions[i].type == GameOcurrence.Type.Movement)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same scan as above, matching Division; WasAnyMergePerformed does the same for Merge.
    /// </summary>
    public bool WasAnyDivisionPerformed()
    {
        for (int i = 0; i < Actions.Count; i++)
        {
            if (Actions[i].type == GameOcurrence.Type.Division)
            {
                return true;
            }
        }

        return false;
    }

    public bool WasAnyMergePerformed()
    {
        for (int i = 0; i < Actions.Count; i++)
        {
            if (Actions[i].type == GameOcurrence.Type.Merge)
            {
                return true;
            }
        }

        return false;
    }

    public bool WasAnyObjectiveCleared()
    {
        return ClearedObjectives.Count > 0;
    }

    public bool WasAnyPathBlockerClosed()
    {
        return ClosedPathBlockers.Count > 0;
    }

    /// <summary>
    /// True when at least one FellAsleep event was recorded in sleeps.
    /// </summary>
    public bool WasAnyPillowHit()
    {
        return sleeps.Count > 0;
    }

    public bool WasAnyLockUnlocked()
    {
        return BrokenLocks.Count > 0;
    }

    /// <summary>
    /// True when sicknessesCaught holds entries, meaning at least one GotSick event occurred.
    /// </summary>
    public bool WasAnySickPoolHit()
    {
        return sicknessesCaught.Count > 0;
    }


    /// <summary>
    /// Counts SicknessHit events, which are kept apart from the GotSick entries read by
    /// WasAnySickPoolHit.
    /// </summary>
    public bool DidAnySicknessHit()
    {
        return SicknessHits.Count > 0;
    }

    public bool WasAnyDeath()
    {
        return Deaths.Count > 0;
    }
}
