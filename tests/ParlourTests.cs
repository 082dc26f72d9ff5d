using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ParlourTests
{
    [Fact]
    public void ParlourOpens()
    {
        Scene.Load();
        Engine.Frame();
        Assert.Equal("$ 50", GameObject.Find("MoneyCount").GetComponent<Text>().text);
    }
}
