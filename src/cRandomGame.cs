/*
 * Generates 16-slot arrays of piece codes, each holding exactly one 6 as the king. One generator
 * fills the other slots with equal odds and one with weighted odds. The three balanced generators
 * fix most slots, draw the rest against a point budget counted by GetPiecePoints, then call
 * RandomizeArrayForBalancing to shuffle and place the king at index 2 to 5. GetRandomGameString
 * and GetRandomGameWithType choose a balanced generator by number, and GetRandomGameArray parses
 * the string form back into codes.
 */
using UnityEngine;

public class cRandomGame : Singleton<cRandomGame>
{
    public void Open()
    {
    }

    public void Close()
    {
    }
    
    public sbyte[] GenerateRandomGame()
    {
        sbyte[] pieces = new sbyte[16];
        // Integer Random.Range excludes its upper bound, so the king goes to index 2 to 6. Every
        // other slot gets a code from 1 to 5 with equal odds, and no point total is kept.
        int kingPileIndex = Random.Range(2, 7);

        for (int i = 0; i < pieces.Length; i++)
        {
            if (kingPileIndex == i)
            {
                pieces[i] = 6;
            }
            else
            {
                sbyte val = (sbyte)Random.Range(1, 6);
                
                pieces[i] = val;
            }
        }

        return pieces;
    }

    public sbyte[] GenerateProbibiltyRandomGame()
    {
        sbyte[] pieces = new sbyte[16];
        // The king index is 3 to 6 here.
        int kingPileIndex = Random.Range(3, 7);
        for (int i = 0; i < pieces.Length; i++)
        {
            if (kingPileIndex == i)
            {
                pieces[i] = 6;
            }
            else
            {
                // randomVal runs from 1 to 1000, so the cutoffs give code 1 for 99 values (9.9%),
                // 2 for 270 (27%), 3 for 280 (28%), 4 for 250 (25%) and 5 for the last 101
                // (10.1%).
                int randomVal = Random.Range(1, 1001);
                if (randomVal < 100)
                {
                    pieces[i] = 1;
                }
                else if (randomVal < 370)
                {
                    pieces[i] = 2;
                }
                else if (randomVal < 650)
                {
                    pieces[i] = 3;
                }
                else if (randomVal < 900)
                {
                    pieces[i] = 4;
                }
                else
                {
                    pieces[i] = 5;
                }
            }
        }
        return pieces;
    }

    public sbyte[] GenerateBalancedRandomGame()
    {
        sbyte[] pieces = new sbyte[16];
        int points = 0;
        // Slots 1 to 10 are fixed at 42 points: two 5s at 9, two 2s at 5, two 3s and two 4s at 3,
        // and two 1s at 1. Slot 11 adds 3, 5 or 9, so slots 12 to 15 start from 45, 47 or 51
        // points against a cap of 62.
        int maximumPoints = 62;
        // Slot 0 holds the king only until the shuffle, and RandomizeArrayForBalancing finds it
        // wherever it lands.
        pieces[0] = 6;
        for (var i = 1; i < pieces.Length; i++)
        {
            if (i < 3)
            {
                points += 9;
                pieces[i] = 5;
            }
            else if (i < 5)
            {
                points += 5;
                pieces[i] = 2;
            }
            else if (i < 7)
            {
                points += 3;
                pieces[i] = 3;
            }
            else if (i < 9)
            {
                points += 3;
                pieces[i] = 4;
            }
            else if (i < 11)
            {
                points += 1;
                pieces[i] = 1;
            }
            else if (i == 11)
            {
                // Range(2, 6) gives codes 2 to 5, so slot 11 is never a 1.
                sbyte val = (sbyte)Random.Range(2, 6);
                points += GetPiecePoints(val);
                pieces[i] = val;
            }
            else
            {
                sbyte val = (sbyte)Random.Range(1, 6);

                int piecePoints = GetPiecePoints(val);
                // slotsLeft reserves one point for each later slot, the least each one can add as
                // a 1. It is 3 at i = 12 and 0 at i = 15.
                int slotsLeft = 15 - i;
                // Example: with 45 points at i = 12, a drawn 5 gives 9 + 45 + 3 = 57, which is
                // within 62, so it stays. With 51 points the same draw gives 63, so this slot's
                // fallback replaces it.
                if ((piecePoints + points + slotsLeft) > maximumPoints)
                {
                    // Each slot has its own thresholds: codes 1 to 4 (up to 5 points), codes 3 and 4
                    // (3 points), or a pawn when less is left.
                    if (i == 12)
                    {
                        // From 51 points, 11 remain, which is over 8, so the redraw is any code 1
                        // to 4. 7 or 8 remaining limits it to 3 or 4, and 6 or less forces a 1.
                        int remainingPoints = maximumPoints - points;
                        if (remainingPoints <= 6)
                        {
                            val = 1;
                        }
                        else if (remainingPoints > 8)
                        {
                            val = (sbyte)Random.Range(1, 5);
                        }
                        else if (remainingPoints > 6)
                        {
                            val = (sbyte)Random.Range(3, 5);
                        }
                    }
                    else if (i == 13)
                    {
                        int remainingPoints = maximumPoints - points;
                        if (remainingPoints <= 5)
                        {
                            val = 1;
                        }
                        else if (remainingPoints > 7)
                        {
                            val = (sbyte)Random.Range(1, 5);
                        }
                        else if (remainingPoints > 5)
                        {
                            val = (sbyte)Random.Range(3, 5);
                        }
                    }
                    else if (i == 14)
                    {
                        int remainingPoints = maximumPoints - points;
                        if (remainingPoints <= 3)
                        {
                            val = 1;
                        }
                        else if (remainingPoints > 5)
                        {
                            val = (sbyte)Random.Range(1, 5);
                        }
                        else if (remainingPoints > 3)
                        {
                            val = (sbyte)Random.Range(3, 5);
                        }
                    }
                    else if (i == 15)
                    {
                        int remainingPoints = maximumPoints - points;
                        // At the last slot, 3 or fewer remaining points force a 1, 4 or 5 allow a
                        // 3 or 4, and 6 or more allow any code 1 to 4.
                        if (remainingPoints < 4)
                        {
                            val = 1;
                        }
                        else if (remainingPoints > 5)
                        {
                            val = (sbyte)Random.Range(1, 5);
                        }
                        else if (remainingPoints > 3)
                        {
                            val = (sbyte)Random.Range(3, 5);
                        }
                    }
                }
                // Points are counted from val after any replacement, so the total matches the code
                // stored.
                points += GetPiecePoints(val);
                pieces[i] = val;
            }
        }
        Debug.Log(points);
        return RandomizeArrayForBalancing(pieces);
    }

    public sbyte[] GenerateKnightBalancedRandomGame()
    {
        sbyte[] pieces = new sbyte[16];
        int points = 0;
        // The fixed slots here total 34 points: four 3s, two 4s, one 2, one 5 and two 1s. Slots 11
        // and 12 each add 3 or 5 from codes 2 to 4, so slot 13 starts between 40 and 44 points
        // against a cap of 54.
        int maximumPoints = 54;
        pieces[0] = 6;
        for (var i = 1; i < pieces.Length; i++)
        {
            if (i < 5)
            {
                points += 3;
                pieces[i] = 3;
            }
            else if (i < 7)
            {
                points += 3;
                pieces[i] = 4;
            }
            else if (i == 7)
            {
                points += 5;
                pieces[i] = 2;
            }
            else if (i == 8)
            {
                points += 9;
                pieces[i] = 5;
            }
            else if (i < 11)
            {
                points += 1;
                pieces[i] = 1;
            }
            else if (i < 13)
            {
                sbyte val = (sbyte)Random.Range(2, 5);
                points += GetPiecePoints(val);
                pieces[i] = val;
            }
            else
            {
                // Range(1, 5) never yields a 5, so these slots draw at most 5 points each.
                sbyte val = (sbyte)Random.Range(1, 5);

                int piecePoints = GetPiecePoints(val);
                // As in the 62-point generator, one point is reserved for each slot still to fill.
                if ((piecePoints + points + 15 - i) > maximumPoints)
                {
                    if (i == 13)
                    {
                        // At slot 13 the fallback is only a 1 (5 or fewer points remaining) or a 3
                        // or 4, with no band for any code as at slots 14 and 15.
                        int remainingPoints = maximumPoints - points;
                        if (remainingPoints <= 5)
                        {
                            val = 1;
                        }
                        else if (remainingPoints > 5)
                        {
                            val = (sbyte)Random.Range(3, 5);
                        }
                    }
                    else if (i == 14)
                    {
                        int remainingPoints = maximumPoints - points;
                        // Example: with 49 points at i = 14, a drawn 2 gives 5 + 49 + 1 = 55,
                        // which is over 54. The 5 points remaining are over 3, so the redraw is a
                        // 3 or 4, adding 3.
                        if (remainingPoints <= 3)
                        {
                            val = 1;
                        }
                        else if (remainingPoints > 5)
                        {
                            val = (sbyte)Random.Range(1, 5);
                        }
                        else if (remainingPoints > 3)
                        {
                            val = (sbyte)Random.Range(3, 5);
                        }
                    }
                    else if (i == 15)
                    {
                        int remainingPoints = maximumPoints - points;
                        if (remainingPoints < 4)
                        {
                            val = 1;
                        }
                        else if (remainingPoints > 5)
                        {
                            val = (sbyte)Random.Range(1, 5);
                        }
                        else if (remainingPoints > 3)
                        {
                            val = (sbyte)Random.Range(3, 5);
                        }
                    }
                }
                points += GetPiecePoints(val);
                pieces[i] = val;
            }
        }
        Debug.Log(points);
        return RandomizeArrayForBalancing(pieces);
    }
    
    private sbyte[] RandomizeArrayForBalancing(sbyte[] randomPieces)
    {
        // Shuffles the caller's array in place (Fisher–Yates). Range(i, Length) picks an index
        // from i to the last, i included, so every ordering is equally likely.
        for (int i = 0; i < randomPieces.Length; i++)
        {
            int randomIndex = Random.Range(i, randomPieces.Length);
            sbyte temp = randomPieces[i];
            randomPieces[i] = randomPieces[randomIndex];
            randomPieces[randomIndex] = temp;
        }

        int kingIndex = -1;
        // Expects a 6 in the array, and the loop stops with kingIndex at the first one.
        for ( kingIndex = 0; kingIndex < randomPieces.Length; kingIndex++)
        {
            if (randomPieces[kingIndex] == 6)
            {
                break;
            }
        }
        
        // Range(2, 6) puts the king at index 2 to 5, and the piece that was there takes the king's
        // old slot. If both indices match, the two writes leave the array unchanged.
        int randomKingIndex = Random.Range(2, 6);
        randomPieces[kingIndex] = randomPieces[randomKingIndex];
        randomPieces[randomKingIndex] = 6;
        return randomPieces;
    }

    /// <summary>
    /// Point value of a piece code, as the board counts it: 1→1, 2 (rook)→5, 3→3, 4→3. Any other
    /// code, including 5 and 6, scores 9.
    /// </summary>
    private int GetPiecePoints(sbyte piece)
    {
        if (piece == 1)
        {
            return 1;
        }

        if (piece == 2)
        {
            return 5;
        }
        
        if (piece == 3)
        {
            return 3;
        }

        if (piece == 4)
        {
            return 3;
        }

        return 9;

    }

    public sbyte[] GenerateBishopBalancedRandomGame()
    {
        sbyte[] pieces = new sbyte[16];
        int points = 0;
        // Same layout and totals as the knight-heavy generator, with codes 3 and 4 swapped in the
        // fixed slots: four 4s, then two 3s. This still gives 34 points through slot 10, capped at
        // 54.
        int maximumPoints = 54;
        pieces[0] = 6;
        for (var i = 1; i < pieces.Length; i++)
        {
            if (i < 5)
            {
                points += 3;
                pieces[i] = 4;
            }
            else if (i < 7)
            {
                points += 3;
                pieces[i] = 3;
            }
            else if (i == 7)
            {
                points += 5;
                pieces[i] = 2;
            }
            else if (i == 8)
            {
                points += 9;
                pieces[i] = 5;
            }
            else if (i < 11)
            {
                points += 1;
                pieces[i] = 1;
            }
            else if (i < 13)
            {
                sbyte val = (sbyte)Random.Range(2, 5);
                points += GetPiecePoints(val);
                pieces[i] = val;
            }
            else
            {
                sbyte val = (sbyte)Random.Range(1, 5);

                int piecePoints = GetPiecePoints(val);
                if ((piecePoints + points + 15 - i) > maximumPoints)
                {
                    if (i == 13)
                    {
                        // Unlike the knight-heavy version, slot 13 here allows any code 1 to 4
                        // when more than 7 points remain, a 3 or 4 at 6 or 7, and a 1 at 5 or
                        // less.
                        int remainingPoints = maximumPoints - points;
                        if (remainingPoints <= 5)
                        {
                            val = 1;
                        }
                        else if (remainingPoints > 7)
                        {
                            val = (sbyte)Random.Range(1, 5);
                        }
                        else if (remainingPoints > 5)
                        {
                            val = (sbyte)Random.Range(3, 5);
                        }
                    }
                    else if (i == 14)
                    {
                        int remainingPoints = maximumPoints - points;
                        if (remainingPoints <= 3)
                        {
                            val = 1;
                        }
                        else if (remainingPoints > 5)
                        {
                            val = (sbyte)Random.Range(1, 5);
                        }
                        else if (remainingPoints > 3)
                        {
                            val = (sbyte)Random.Range(3, 5);
                        }
                    }
                    else if (i == 15)
                    {
                        int remainingPoints = maximumPoints - points;
                        if (remainingPoints < 4)
                        {
                            val = 1;
                        }
                        else if (remainingPoints > 5)
                        {
                            val = (sbyte)Random.Range(1, 5);
                        }
                        else if (remainingPoints > 3)
                        {
                            val = (sbyte)Random.Range(3, 5);
                        }
                    }
                }
                points += GetPiecePoints(val);
                pieces[i] = val;
            }
        }
        Debug.Log(points);
        return RandomizeArrayForBalancing(pieces);
    }

    public string GetRandomGameString(int type = 0)
    {
        // type 0 picks the 62-point generator, 1 the knight-heavy one and any other value the
        // bishop-heavy one. The 16 codes are joined by commas with no spaces.
        sbyte[] game;
        if (type == 0)
        {
            game = GenerateBalancedRandomGame();
        }
        else if (type == 1)
        {
            game = GenerateKnightBalancedRandomGame();
        }
        else
        {
            game = GenerateBishopBalancedRandomGame();
        }

        // game[0] starts the string, so commas go only between codes.
        string gameChars = game[0].ToString();
        for (int i = 1; i < game.Length; i++)
        {
            gameChars = gameChars + "," + game[i];
        }

        return gameChars;
    }    
    
    public sbyte[] GetRandomGameWithType(int type = 0)
    {
        // Same type mapping as GetRandomGameString, but returns the array itself.
        sbyte[] game;
        if (type == 0)
        {
            game = GenerateBalancedRandomGame();
        }
        else if (type == 1)
        {
            game = GenerateKnightBalancedRandomGame();
        }
        else
        {
            game = GenerateBishopBalancedRandomGame();
        }

        return game;
    }

    public sbyte[] GetRandomGameArray(string randomGame)
    {
        // Reverses GetRandomGameString, giving one sbyte per comma-separated field, so the length
        // follows the string rather than being fixed at 16.
        string[] codes = randomGame.Split(',');
        sbyte[] pieceArray = new sbyte[codes.Length];
        for (int i = 0; i < pieceArray.Length; i++)
        {
            // int.Parse accepts surrounding whitespace but throws FormatException on a non-numeric
            // field, including the empty field that an extra comma produces.
            int code = int.Parse(codes[i]);
            pieceArray[i] = (sbyte)code;
        }

        return pieceArray;
    }
}
