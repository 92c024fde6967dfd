public delegate void BattleNextTurnFunc(EntityFSM fsm);
