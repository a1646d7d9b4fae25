using System.Collections.Generic;
using BRINENOR.Common.Models;

namespace BRINENOR.Common.DAL.Hints
{
	/// <summary>
	/// A hint shown to the user, one for each HintKey.
	/// </summary>
	public class Hint
	{
		public Hint(HintKey key, string text)
		{
			Key = key;
			Text = text;
		}

		public HintKey Key { get; }

		public string Text { get; }
	}

	/// <summary>
	/// The keys from the hint repository are the hints the user is done with; every other hint
	/// still shows.
	/// </summary>
	public class HintController : IHintController
	{
		private readonly IHintRepository hintRepository;
		private List<HintKey> doneKeys;

		public HintController(List<HintKey> hintKeys, IHintRepository hintRepository)
		{
			this.hintRepository = hintRepository;
			doneKeys = new List<HintKey>(hintKeys ?? new List<HintKey>());
		}

		public Hint CreateHint(HintKey key, string hint)
		{
			return new Hint(key, hint);
		}

		public void UpdateItems(IEnumerable<HintKey> hintKeys)
		{
			doneKeys = new List<HintKey>(hintKeys);
		}

		/// <summary>
		/// Records that the user is done with the key, and saves the keys in the background.
		/// </summary>
		public void RemoveHint(HintKey key)
		{
			if (doneKeys.Contains(key))
				return;
			doneKeys.Add(key);
			hintRepository.SaveHints(new List<HintKey>(doneKeys));
		}

		public bool ShouldDisplayHint(HintKey key)
		{
			return !doneKeys.Contains(key);
		}
	}
}
