/*
 * An asset holding a quest's shared state variable, its state numbers and its developer notes.
 */
using UnityAtoms;
using UnityEngine;

namespace _Game.Scripts.Quests
{
    [CreateAssetMenu]
    public class QuestData: ScriptableObject
    {
        public IntVariable CurrentQuestState;
        public int[] QuestStates;
        public string[] DeveloperNotices;
    }
}
