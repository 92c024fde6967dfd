public delegate void EntityStateFunc(EntityFSM fsm);
