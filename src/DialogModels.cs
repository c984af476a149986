using System;
using System.Collections.Generic;

namespace pl.belrabex.vamptale.models
{
	/// <summary>
	/// The story script: a chapter holds a mission per level, named by the level's number within
	/// the chapter ("1" to "20").
	/// </summary>
	[Serializable]
	public class Chapter
	{
		public List<Mission> Missions = new List<Mission>();
	}

	[Serializable]
	public class Mission
	{
		public string Name;
		public List<Conversation> Conversations = new List<Conversation>();
	}

	/// <summary>
	/// Shown when the level reaches GameState.
	/// </summary>
	[Serializable]
	public class Conversation
	{
		public LevelStatus GameState;
		public List<ConversationStatement> ConversationStatements = new List<ConversationStatement>();
	}

	[Serializable]
	public class ConversationStatement
	{
		public string Text;
		public List<ConversationStage> ConversationStages = new List<ConversationStage>();
	}

	/// <summary>
	/// Who talks and the portrait of each slot; a null emotion hides its slot.
	/// </summary>
	[Serializable]
	public class ConversationStage
	{
		public WpfModels.CharacterPosition TalkingCharacter;
		public CharacterEmotion LeftCharacterSelectedEmotion;
		public CharacterEmotion CenterCharacterSelectedEmotion;
		public CharacterEmotion RightCharacterSelectedEmotion;
	}

	/// <summary>
	/// A portrait: the Resources path of its texture and whether it faces the other way, per slot.
	/// </summary>
	[Serializable]
	public class CharacterEmotion
	{
		public string LeftTextureUnityFileNamePath;
		public string CenterTextureUnityFileNamePath;
		public string RightTextureUnityFileNamePath;
		public bool LeftTextureHorizontalFlipped;
		public bool CenterTextureHorizontalFlipped;
		public bool RightTextureHorizontalFlipped;
	}
}

namespace WpfModels
{
	public enum CharacterPosition { Left, Center, Right }
}
