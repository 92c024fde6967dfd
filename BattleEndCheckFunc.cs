public delegate bool BattleEndCheckFunc(EntityFSM fsm);
