using PacketParser.Entities;

namespace FormCustom.UC.Cards
{
    // Themes 7 to 9 have no layout of their own in the tree: each shows its card on the layout of
    // an existing template and reports its own theme.
    public class UcCardTemplate7 : UcCardTemplate1, IMasterCard
    {
        EnCardTheme IMasterCard.Theme => EnCardTheme.Theme7;
    }

    public class UcCardTemplate8 : UcCardTemplate2, IMasterCard
    {
        EnCardTheme IMasterCard.Theme => EnCardTheme.Theme8;
    }

    public class UcCardTemplate9 : UcCardTemplate3, IMasterCard
    {
        EnCardTheme IMasterCard.Theme => EnCardTheme.Theme9;
    }
}
