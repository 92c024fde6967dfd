// 퀘스트 바로가기 (QuestManager.questSortcut)
public class QuestSortcut
{
}
