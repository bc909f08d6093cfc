/*
 * Serializable state of one grid piece: a number plus sleeping, sick and dead flags; the copy
 * constructor takes the number, sleeping and sick values from another square.
 */
using System;
using UnityEngine;

[Serializable]
public class Square
{
    public int number;
    public bool sleeping;
    public bool sick;
    public bool dead;
    
    public Square(Square otherSquare)
    {
        this.number = otherSquare.number;
        this.sleeping = otherSquare.sleeping;
        this.sick = otherSquare.sick;
    }

    public Square(int number, bool sleeping = false, bool sick = false)
    {
        this.number = number;
        this.sleeping = sleeping;
        this.sick = sick;
    }
}
