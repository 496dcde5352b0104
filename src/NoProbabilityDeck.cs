/*
 * Keeps cards with ids 0 to count - 1, each carrying a probability. Changing an active card's
 * probability spreads the difference evenly over the other active cards, so the active total stays
 * the same. An inactive card's probability is set without rebalancing.
 */
using System;
using System.Collections.Generic;

public class NoProbabilityDeck
{
    List<Card> mActiveCards = new List<Card>();
    List<Card> mInactiveCards = new List<Card>();

    public NoProbabilityDeck(int inCount, float inProbability)
    {
        for(int i = 0; i < inCount; i++)
            mActiveCards.Add(new Card(i, inProbability));
    }

    public void SetProbability(int inCardId, float inProbability)
    {
        foreach(Card card in mActiveCards)
        {
            if(!card.mId.Equals(inCardId))
                continue;

            float probability = card.mProbability;
            card.mProbability = inProbability;

            float difference = probability - inProbability;
            // With four cards at 0.25 and card 0 set to 0.4, the difference is -0.15, so each
            // other card drops 0.05 to 0.2 and the total stays 1.
            float probabilityPerCard = difference / (mActiveCards.Count - 1);

            foreach(Card c in mActiveCards)
            {
                if(c.mId.Equals(inCardId))
                    continue;

                c.mProbability += probabilityPerCard;
            }

            return;
        }

        foreach(Card card in mInactiveCards)
        {
            if(!card.mId.Equals(inCardId))
                continue;

            card.mProbability = inProbability;
        }
    }

    public void Shuffle()
    {
        
    }
}

class Card
{
    public int mId;
    public float mProbability;

    public Card(int inId, float inProbability)
    {
        mId = inId;
        mProbability = inProbability;
    }
}
