using System;
using System.Linq;
using System.Threading.Tasks;
using PianoCompanion.Engine.Services;
using ServiceStandIn;
using UIKit;
using Xunit;
using Zendelix.Dto;
using Zendelix.Services;

namespace PianoCompanion.Tests
{
	public class FingeringTests
	{
		[Fact]
		public async Task TheServiceKeepsAFingeringPerScaleAndListsIt()
		{
			using var service = FingeringService.Start(TimeSpan.FromMinutes(1));
			var client = new ServiceClient(service.Url, new ServiceStackSerializer(), null);
			var scale = ScaleTable.Scales.First();
			scale.Id = 1;

			Assert.Empty(await client.ScaleFingerings.ShortList(scale, "me"));
			var saved = await client.ScaleFingerings.Save(new FingeringDto { RightHand = "1 2 3 1 2 3 4 5", Semitone = 0 }, scale, "me");
			var listed = (await client.ScaleFingerings.ShortList(scale, "me")).Single();

			Assert.Equal(("1 2 3 1 2 3 4 5", 34, "me", saved.Id), (listed.RightHand, listed.InstrumentId, listed.Identity, listed.Id));
			Assert.Empty(await client.ScaleFingerings.ShortList(new Scale("Other") { Id = 2 }, "me"));
			service.Dispose();
			await Assert.ThrowsAnyAsync<Exception>(() => client.ScaleFingerings.ShortList(scale, "me"));
		}
	}
}
