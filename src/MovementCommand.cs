/*
 * Five orders a player can queue: three moves, two turns.
 */
using UnityEngine;

public enum MovementCommand
{
    MoveForward,
    MoveLeft,
    MoveRight,
    RotateLeft,
    RotateRight
};
