using System.Collections.Generic;
using BRINENOR.Common.Models;

namespace BRINENOR.Common.DAL.Hints
{
	/// <summary>
	/// Decides which hints are shown, keeping one item per HintKey.
	/// </summary>
	public interface IHintController
	{
		/// <summary>
		/// Create a new hint with the specified key
		/// </summary>
		Hint CreateHint(HintKey key, string hint);

		/// <summary>
		/// Update all the items with the specified hint keys
		/// </summary>
		void UpdateItems(IEnumerable<HintKey> hintKeys);

		/// <summary>
		/// Remove the item for the associated hint
		/// </summary>
		void RemoveHint(HintKey key);

		/// <summary>
		/// Check if the hint for the specified hintkey should be displayed
		/// </summary>
		bool ShouldDisplayHint(HintKey key);
	}
}
