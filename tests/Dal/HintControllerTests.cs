/*
 * Tests HintController apart from the server, using a repository that records every list passed to
 * SaveHints. A hint is shown only while its key is absent from the done list. That list comes from
 * the constructor, is extended by RemoveHint, which saves the whole list, and is replaced by
 * UpdateItems.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using BRINENOR.Common.DAL;
using BRINENOR.Common.DAL.Hints;
using BRINENOR.Common.Models;
using Xunit;

namespace BRINENOR.Tests.Dal
{
    public class HintControllerTests
    {
        /// <summary>
        /// Keeps each saved list in call order. GetHints is always empty and AccessToken is null,
        /// since the controller here only saves.
        /// </summary>
        private class RecordingHintRepository : IHintRepository
        {
            public List<List<HintKey>> Saved { get; } = new List<List<HintKey>>();
            public AccessToken AccessToken => null;
            public Task<List<HintKey>> GetHints() => Task.FromResult(new List<HintKey>());

            public Task<HttpResponseMessage> SaveHints(List<HintKey> hintKeys)
            {
                Saved.Add(hintKeys);
                return Task.FromResult(new HttpResponseMessage());
            }
        }

        [Fact]
        public void DoneKeysAreHiddenAndRemovingSavesThem()
        {
            var repository = new RecordingHintRepository();
            var controller = new HintController(new List<HintKey> { HintKey.AddZone }, repository);

            Assert.False(controller.ShouldDisplayHint(HintKey.AddZone));
            Assert.True(controller.ShouldDisplayHint(HintKey.ChatClose));

            controller.RemoveHint(HintKey.ChatClose);
            Assert.False(controller.ShouldDisplayHint(HintKey.ChatClose));
            // The saved list holds the earlier done key followed by the removed one, in that
            // order.
            Assert.Equal(new[] { HintKey.AddZone, HintKey.ChatClose }, repository.Saved[0]);

            // A key already done is not saved again.
            controller.RemoveHint(HintKey.ChatClose);
            // The count of saves is still one after the repeated removal.
            Assert.Single(repository.Saved);
        }

        [Fact]
        public void UpdateItemsReplacesTheDoneKeys()
        {
            var controller = new HintController(new List<HintKey> { HintKey.AddZone }, new RecordingHintRepository());
            // UpdateItems replaces the done list instead of adding to it, so AddZone is shown
            // again.
            controller.UpdateItems(new[] { HintKey.ChatClose });
            Assert.True(controller.ShouldDisplayHint(HintKey.AddZone));
            Assert.False(controller.ShouldDisplayHint(HintKey.ChatClose));
        }
    }
}
