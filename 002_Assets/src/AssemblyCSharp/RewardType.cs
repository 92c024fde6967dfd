/*
 * Kinds of reward, from tiara and gold to items, endings and experience.
 */
using System;

public enum RewardType
{
	eTiara,
	eGold,
	eAbilty,
	eSociality,
	eItem,
	eItemPet,
	eRuby,
	eRouletteCoin,
	eEnding,
	eExp
}
