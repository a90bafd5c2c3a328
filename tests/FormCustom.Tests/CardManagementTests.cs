/*
 * Checks the card factory and a card's click action. CardManagement.GetTheme maps a theme to a
 * card template, or null when the theme has none. A card given a CardBusiness, a target Guid and a
 * list of CardActions keeps the target and later runs the action whose Type matches the business's
 * Type.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Business.Global;
using FormCustom.Card;
using FormCustom.UC.Cards;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Events;
using Xunit;

namespace FormCustom.Tests
{
    /// <summary>The card tiles: one template per theme, and a click runs the action of the card's type.</summary>
    public class CardManagementTests
    {
        [Fact]
        public void GetTheme_GivesATemplateOfThatTheme()
        {
            var theme = EnCardTheme.Theme4;
            var card = CardManagement.GetTheme(theme);
            Assert.NotNull(card);
            Assert.Equal(theme, card.Theme);
            // The card is its own Control, so one object holds the data and is the tile on screen.
            Assert.Same(card, card.Control);
        }

        [Fact]
        public void GetTheme_GivesNothingForAThemeWithoutTemplate()
        {
            Assert.Null(CardManagement.GetTheme(EnCardTheme.CardPattern));
        }

        [Fact]
        public async Task SetDataAsync_TakesTheActionOfTheCardsType()
        {
            var card = CardManagement.GetTheme(EnCardTheme.Theme10);
            var target = Guid.NewGuid();
            Guid ran = Guid.Empty;
            // The PrdGroup action throws, so if the card picked it instead of the Product one, the
            // Action call below would fail; the Product action records the Guid it receives.
            var actions = new List<CardActions>
            {
                new CardActions { Type = EnCardType.PrdGroup, Action = g => throw new InvalidOperationException() },
                new CardActions { Type = EnCardType.Product, Action = g => { ran = g; return Task.FromResult(new ReturnedSaveFuncInfo()); } },
            };
            // The business's Type, Product, is what picks the action from the list.
            await card.SetDataAsync(new CardBusiness("cards-test") { Type = EnCardType.Product }, target, actions, false);

            Assert.Equal(target, card.TargetGuid);
            // Action is called with the card's own TargetGuid, so ran equal to target shows both
            // that the Guid was kept and that the Product action ran.
            await card.Action(card.TargetGuid);
            Assert.Equal(target, ran);
        }
    }
}
