using System.Collections.Generic;
using Xunit;

// ModelMgr keeps the game's models in statics, so these run one at a time.
[Collection("statics")]
public class RegistryTests
{
	class ScoreModel : ModelBase { }

	[Fact]
	public void AModelRegistersUnderItsTypeNameOnce()
	{
		ModelMgr.Init();
		ScoreModel m = new ScoreModel();
		Assert.Same(m, ModelMgr.GetModel<ScoreModel>());
		Assert.Same(m, ModelMgr.GetModel("ScoreModel"));
		Assert.Null(ModelMgr.GetModel("NoSuchModel"));
		Assert.Throws<KeyNotFoundException>(() => ModelMgr.GetModel<NoticeModel>());
		Assert.Throws<System.ArgumentException>(() => new ScoreModel());
	}
}
