using System;
using System.Linq;
using Xunit;

// Each value of the shared enums has one name, as the first commit declares them: the code prints, keys and parses these names.
public class EnumNameTests
{
    [Fact]
    public void NoValueHasTwoNames()
    {
        var enums = typeof(Define).GetNestedTypes().Concat(new[] { typeof(BRAVATIA.Event.EventEnum), typeof(NewUIModeSelect.MODE), typeof(ActionAfterFadeOut) }).Where(t => t.IsEnum);
        foreach (Type e in enums)
        {
            var twice = Enum.GetValues(e).Cast<object>().GroupBy(v => Convert.ToInt64(v)).Where(g => g.Count() > 1).Select(g => e.Name + "." + g.Key);
            Assert.Empty(twice);
        }
        Assert.Equal("Iron5", Define.ClubTypeZentetix.Iron5.ToString());
        Assert.Equal("U4", Define.GetClubDisplayName(Define.ClubTypeZentetix.Util4));
    }
}
