/*
 * Names each end movie the game can play, from game over through valuables, followers and factions
 * to credits and a demo game over.
 */
using UnityEngine;

/// <summary>
/// Identifiers of the end movies.
/// </summary>
public enum EndMovieID
{
    GameOver,
    EndGameIntro,
    ValuablesLow,
    ValuablesMedium,
    ValuablesHigh,
    FollowerLostMany,
    FollowerLostSome,
    FollowerLostNone,
    FollowerReturnedWithMore,
    FactionNoneFailure,
    FactionNoneOptedOut,
    FactionAztec,
    FactionTotonac,
    FactionSpanish,
    Credits,
    DemoGameOver
}
