/*
 * Declares the fixed in-app catalog that the Soomla store reads: 59 goods, with 30 in the
 * character block and 29 in the gravity-hat block, each a LifetimeVG bought through the platform
 * market. Every good is built from one string constant and a price of 0.99, 1.99 or 2.99. That
 * string serves as the good's item id, name, description and market product id. The goods are
 * static fields created in declaration order when the class is first touched. They are then
 * gathered twice: by item id into the single General category, and as objects in the array
 * GetGoods returns. The catalog offers no currencies or currency packs, so every good here is
 * priced only in market money.
 */
using UnityEngine;
using Soomla.Store;
using System.Collections.Generic;

/// <summary>
/// Implements IStoreAssets, the interface the Soomla store takes its catalog from. All the goods
/// and the category are static, so every instance hands back the same objects, and only the arrays
/// wrapped around them are new on each call.
/// </summary>
public class WasteInSpaceAssets : IStoreAssets {

    /// <summary>
    /// Character product ids, 30 in all. Each string fills four slots of its good, so editing one
    /// changes, at once, the item id the store keys the good by and the product id the market is
    /// asked for. It must therefore match the product set up in the platform's store listing.
    /// </summary>
    public const string PRODUCT_ID_CHARACTER_TIN_MAN           = "tin_man";
    public const string PRODUCT_ID_CHARACTER_JIMMY             = "jimmy";
    public const string PRODUCT_ID_CHARACTER_CUTIE             = "cutie";
    public const string PRODUCT_ID_CHARACTER_DUMMY             = "dummy";
    public const string PRODUCT_ID_CHARACTER_MR_BONE           = "mr_bone";
    public const string PRODUCT_ID_CHARACTER_MR_WHY            = "mr_why";
    public const string PRODUCT_ID_CHARACTER_OLD_MAN           = "old_man";
    public const string PRODUCT_ID_CHARACTER_BIG_BONED         = "big_boned";
    public const string PRODUCT_ID_CHARACTER_JOCKEY            = "jockey";
    public const string PRODUCT_ID_CHARACTER_SACHER            = "sacher";
    public const string PRODUCT_ID_CHARACTER_ADAM              = "adam";
    public const string PRODUCT_ID_CHARACTER_MANLIO            = "manlio";
    public const string PRODUCT_ID_CHARACTER_ARACNO            = "aracno";
    public const string PRODUCT_ID_CHARACTER_FLEA_MAN          = "flea_man";
    public const string PRODUCT_ID_CHARACTER_DON_ALDO          = "don_aldo";
    public const string PRODUCT_ID_CHARACTER_MR_SLOTH          = "mr_sloth";
    public const string PRODUCT_ID_CHARACTER_Z_BETTY           = "z_betty";
    public const string PRODUCT_ID_CHARACTER_DRUMMER           = "drummer";
    public const string PRODUCT_ID_CHARACTER_JORDY             = "jordy";
    public const string PRODUCT_ID_CHARACTER_CAT_LADY          = "cat_lady";
    public const string PRODUCT_ID_CHARACTER_AB_NORM           = "ab_norm";
    public const string PRODUCT_ID_CHARACTER_MUMMY             = "mummy";
    public const string PRODUCT_ID_CHARACTER_D_HELMET          = "d_helmet";
    public const string PRODUCT_ID_CHARACTER_BUSY_MAN          = "busy_man";
    public const string PRODUCT_ID_CHARACTER_TIZIANO           = "tiziano";
    public const string PRODUCT_ID_CHARACTER_M_BABOON          = "m_baboon";
    public const string PRODUCT_ID_CHARACTER_JOE               = "joe";
    public const string PRODUCT_ID_CHARACTER_MAD_MAX           = "mad_max";
    public const string PRODUCT_ID_CHARACTER_MR_HIDE           = "mr_hide";
    public const string PRODUCT_ID_CHARACTER_SCROOGE           = "scrooge";
    
    /// <summary>
    /// Gravity-hat product ids, 29 in all. They share one namespace with the character ids above
    /// because both blocks feed the same item-id and product-id slots: the hat "baboon" stays
    /// distinct from the character "m_baboon", and "dummy_hat" from "dummy". A new id must not
    /// repeat any string in either block, or two goods would claim one item id and one market
    /// product.
    /// </summary>
    public const string PRODUCT_ID_GRAVITY_HAT_SENNA           = "senna";
    public const string PRODUCT_ID_GRAVITY_HAT_HELMET_NASA     = "helmet_nasa";
    public const string PRODUCT_ID_GRAVITY_HAT_INVISIBLE       = "invisible";
    public const string PRODUCT_ID_GRAVITY_HAT_BABOON          = "baboon";
    public const string PRODUCT_ID_GRAVITY_HAT_FROG_PURPLE     = "frog_purple";
    public const string PRODUCT_ID_GRAVITY_HAT_HELMET_PURPLE   = "helmet_purple";
    public const string PRODUCT_ID_GRAVITY_HAT_CHICKEN         = "chicken";
    public const string PRODUCT_ID_GRAVITY_HAT_LION            = "lion";
    public const string PRODUCT_ID_GRAVITY_HAT_POOL_BALL       = "pool_ball";
    public const string PRODUCT_ID_GRAVITY_HAT_SPIDER          = "spider";
    public const string PRODUCT_ID_GRAVITY_HAT_BEE             = "bee";
    public const string PRODUCT_ID_GRAVITY_HAT_EYE             = "eye";
    public const string PRODUCT_ID_GRAVITY_HAT_CLOCK           = "clock";
    public const string PRODUCT_ID_GRAVITY_HAT_CAT             = "cat";
    public const string PRODUCT_ID_GRAVITY_HAT_FOX             = "fox";
    public const string PRODUCT_ID_GRAVITY_HAT_FLY             = "fly";
    public const string PRODUCT_ID_GRAVITY_HAT_PANDA           = "panda";
    public const string PRODUCT_ID_GRAVITY_HAT_OWL             = "owl";
    public const string PRODUCT_ID_GRAVITY_HAT_LEMON           = "lemon";
    public const string PRODUCT_ID_GRAVITY_HAT_DONKEY          = "donkey";
    public const string PRODUCT_ID_GRAVITY_HAT_FROG_GREEN      = "frog_green";
    public const string PRODUCT_ID_GRAVITY_HAT_REINDEER        = "reindeer";
    public const string PRODUCT_ID_GRAVITY_HAT_BOX             = "box";
    public const string PRODUCT_ID_GRAVITY_HAT_DONUT           = "donut";
    public const string PRODUCT_ID_GRAVITY_HAT_PENGUIN         = "penguin";
    public const string PRODUCT_ID_GRAVITY_HAT_CRAB            = "crab";
    public const string PRODUCT_ID_GRAVITY_HAT_DUMMY_HAT       = "dummy_hat";
    public const string PRODUCT_ID_GRAVITY_HAT_EARTH           = "earth";
    public const string PRODUCT_ID_GRAVITY_HAT_PIGGY_BANK      = "piggy_bank";

    /// <summary>
    /// Pattern for every good below: a LifetimeVG, Soomla's type for a good bought once and kept,
    /// whose three text slots and market product id all take the same constant. Its
    /// PurchaseWithMarket carries the price. At 2.99 this is one of ten top-tier characters; the
    /// characters split 10 at 2.99, 14 at 1.99 and 6 at 0.99. That comes to 29.90 + 27.86 + 5.94 =
    /// 63.70 for the whole set.
    /// </summary>
    public static VirtualGood LTVG_CHARACTER_TIN_MAN = new LifetimeVG (
            PRODUCT_ID_CHARACTER_TIN_MAN,        // virtual goood id
            PRODUCT_ID_CHARACTER_TIN_MAN,        // name
            PRODUCT_ID_CHARACTER_TIN_MAN,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_TIN_MAN, 2.99)
    );
    
    /// <summary>
    /// Typed as the VirtualGood base class rather than LifetimeVG, as is every good field in the
    /// class, so code reading these fields sees only base-class members. jimmy opens the 1.99 tier,
    /// which holds more characters than either other tier.
    /// </summary>
    public static VirtualGood LTVG_CHARACTER_JIMMY = new LifetimeVG (
            PRODUCT_ID_CHARACTER_JIMMY,        // virtual goood id
            PRODUCT_ID_CHARACTER_JIMMY,        // name
            PRODUCT_ID_CHARACTER_JIMMY,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_JIMMY, 1.99)
    );
    
    public static VirtualGood LTVG_CHARACTER_CUTIE = new LifetimeVG (
            PRODUCT_ID_CHARACTER_CUTIE,        // virtual goood id
            PRODUCT_ID_CHARACTER_CUTIE,        // name
            PRODUCT_ID_CHARACTER_CUTIE,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_CUTIE, 1.99)
    );
    
    /// <summary>
    /// First of the six 0.99 characters. "dummy", "mr_bone", "mr_why", "old_man", "adam" and "joe"
    /// are the only characters at that price, so 6 × 0.99 = 5.94 covers all of them.
    /// </summary>
    public static VirtualGood LTVG_CHARACTER_DUMMY = new LifetimeVG (
            PRODUCT_ID_CHARACTER_DUMMY,        // virtual goood id
            PRODUCT_ID_CHARACTER_DUMMY,        // name
            PRODUCT_ID_CHARACTER_DUMMY,        // description

            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_DUMMY, 0.99)
    );
    
    /// <summary>
    /// Prices exist only as the literal in each PurchaseWithMarket, and no other member of the
    /// class reads them. Repricing a good is therefore a change to this one call.
    /// </summary>
    public static VirtualGood LTVG_CHARACTER_MR_BONE = new LifetimeVG (
            PRODUCT_ID_CHARACTER_MR_BONE,        // virtual goood id
            PRODUCT_ID_CHARACTER_MR_BONE,        // name
            PRODUCT_ID_CHARACTER_MR_BONE,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_MR_BONE, 0.99)
    );
    
    public static VirtualGood LTVG_CHARACTER_MR_WHY = new LifetimeVG (
            PRODUCT_ID_CHARACTER_MR_WHY,        // virtual goood id
            PRODUCT_ID_CHARACTER_MR_WHY,        // name
            PRODUCT_ID_CHARACTER_MR_WHY,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_MR_WHY, 0.99)
    );
    
    public static VirtualGood LTVG_CHARACTER_OLD_MAN = new LifetimeVG (
            PRODUCT_ID_CHARACTER_OLD_MAN,        // virtual goood id
            PRODUCT_ID_CHARACTER_OLD_MAN,        // name
            PRODUCT_ID_CHARACTER_OLD_MAN,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_OLD_MAN, 0.99)
    );
    
    /// <summary>
    /// Back at 1.99 after a run of four 0.99 goods. Characters are not grouped by price, and both
    /// GENERAL_CATEGORY and GetGoods list them in this declaration order rather than by price.
    /// </summary>
    public static VirtualGood LTVG_CHARACTER_BIG_BONED = new LifetimeVG (
            PRODUCT_ID_CHARACTER_BIG_BONED,        // virtual goood id
            PRODUCT_ID_CHARACTER_BIG_BONED,        // name
            PRODUCT_ID_CHARACTER_BIG_BONED,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_BIG_BONED, 1.99)
    );
    
    /// <summary>
    /// The field name is never handed to the store, only the lowercase string constant. Renaming a
    /// field is a local code change, while editing the string changes the item and the market
    /// product.
    /// </summary>
    public static VirtualGood LTVG_CHARACTER_JOCKEY = new LifetimeVG (
            PRODUCT_ID_CHARACTER_JOCKEY,        // virtual goood id
            PRODUCT_ID_CHARACTER_JOCKEY,        // name
            PRODUCT_ID_CHARACTER_JOCKEY,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_JOCKEY, 1.99)
    );
    
    public static VirtualGood LTVG_CHARACTER_SACHER = new LifetimeVG (
            PRODUCT_ID_CHARACTER_SACHER,        // virtual goood id
            PRODUCT_ID_CHARACTER_SACHER,        // name
            PRODUCT_ID_CHARACTER_SACHER,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_SACHER, 1.99)
    );
    
    /// <summary>
    /// adam is a 0.99 good sitting between 1.99 goods; nothing in the class sorts by price, so
    /// position and price are independent.
    /// </summary>
    public static VirtualGood LTVG_CHARACTER_ADAM = new LifetimeVG (
            PRODUCT_ID_CHARACTER_ADAM,        // virtual goood id
            PRODUCT_ID_CHARACTER_ADAM,        // name
            PRODUCT_ID_CHARACTER_ADAM,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_ADAM, 0.99)
    );
    
    public static VirtualGood LTVG_CHARACTER_MANLIO = new LifetimeVG (
            PRODUCT_ID_CHARACTER_MANLIO,        // virtual goood id
            PRODUCT_ID_CHARACTER_MANLIO,        // name
            PRODUCT_ID_CHARACTER_MANLIO,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_MANLIO, 1.99)
    );
    
    /// <summary>
    /// aracno is in the top tier. The character and hat blocks use the same three price points,
    /// 0.99, 1.99 and 2.99, and no other.
    /// </summary>
    public static VirtualGood LTVG_CHARACTER_ARACNO = new LifetimeVG (
            PRODUCT_ID_CHARACTER_ARACNO,        // virtual goood id
            PRODUCT_ID_CHARACTER_ARACNO,        // name
            PRODUCT_ID_CHARACTER_ARACNO,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_ARACNO, 2.99)
    );
    
    public static VirtualGood LTVG_CHARACTER_FLEA_MAN = new LifetimeVG (
            PRODUCT_ID_CHARACTER_FLEA_MAN,        // virtual goood id
            PRODUCT_ID_CHARACTER_FLEA_MAN,        // name
            PRODUCT_ID_CHARACTER_FLEA_MAN,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_FLEA_MAN, 1.99)
    );
    
    /// <summary>
    /// One of ten 2.99 characters. With ten top-tier hats as well, the full catalog has 20 goods at
    /// 2.99, 23 at 1.99 and 16 at 0.99, for 59 in all.
    /// </summary>
    public static VirtualGood LTVG_CHARACTER_DON_ALDO = new LifetimeVG (
            PRODUCT_ID_CHARACTER_DON_ALDO,        // virtual goood id
            PRODUCT_ID_CHARACTER_DON_ALDO,        // name
            PRODUCT_ID_CHARACTER_DON_ALDO,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_DON_ALDO, 2.99)
    );
    
    public static VirtualGood LTVG_CHARACTER_MR_SLOTH = new LifetimeVG (
            PRODUCT_ID_CHARACTER_MR_SLOTH,        // virtual goood id
            PRODUCT_ID_CHARACTER_MR_SLOTH,        // name
            PRODUCT_ID_CHARACTER_MR_SLOTH,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_MR_SLOTH, 1.99)
    );
    
    public static VirtualGood LTVG_CHARACTER_Z_BETTY = new LifetimeVG (
            PRODUCT_ID_CHARACTER_Z_BETTY,        // virtual goood id
            PRODUCT_ID_CHARACTER_Z_BETTY,        // name
            PRODUCT_ID_CHARACTER_Z_BETTY,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_Z_BETTY, 1.99)
    );
    
    public static VirtualGood LTVG_CHARACTER_DRUMMER = new LifetimeVG (
            PRODUCT_ID_CHARACTER_DRUMMER,        // virtual goood id
            PRODUCT_ID_CHARACTER_DRUMMER,        // name
            PRODUCT_ID_CHARACTER_DRUMMER,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_DRUMMER, 1.99)
    );
    
    /// <summary>
    /// The first PurchaseWithMarket argument is the product id the market is asked for. Changing it
    /// alone would point the purchase at a different product than the item id the good is stored
    /// under, so all four uses of the constant must stay together.
    /// </summary>
    public static VirtualGood LTVG_CHARACTER_JORDY = new LifetimeVG (
            PRODUCT_ID_CHARACTER_JORDY,        // virtual goood id
            PRODUCT_ID_CHARACTER_JORDY,        // name
            PRODUCT_ID_CHARACTER_JORDY,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_JORDY, 2.99)
    );
    
    public static VirtualGood LTVG_CHARACTER_CAT_LADY = new LifetimeVG (
            PRODUCT_ID_CHARACTER_CAT_LADY,        // virtual goood id
            PRODUCT_ID_CHARACTER_CAT_LADY,        // name
            PRODUCT_ID_CHARACTER_CAT_LADY,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_CAT_LADY, 1.99)
    );
    
    public static VirtualGood LTVG_CHARACTER_AB_NORM = new LifetimeVG (
            PRODUCT_ID_CHARACTER_AB_NORM,        // virtual goood id
            PRODUCT_ID_CHARACTER_AB_NORM,        // name
            PRODUCT_ID_CHARACTER_AB_NORM,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_AB_NORM, 2.99)
    );
    
    public static VirtualGood LTVG_CHARACTER_MUMMY = new LifetimeVG (
            PRODUCT_ID_CHARACTER_MUMMY,        // virtual goood id
            PRODUCT_ID_CHARACTER_MUMMY,        // name
            PRODUCT_ID_CHARACTER_MUMMY,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_MUMMY, 2.99)
    );
    
    public static VirtualGood LTVG_CHARACTER_D_HELMET = new LifetimeVG (
            PRODUCT_ID_CHARACTER_D_HELMET,        // virtual goood id
            PRODUCT_ID_CHARACTER_D_HELMET,        // name
            PRODUCT_ID_CHARACTER_D_HELMET,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_D_HELMET, 2.99)
    );
    
    public static VirtualGood LTVG_CHARACTER_BUSY_MAN = new LifetimeVG (
            PRODUCT_ID_CHARACTER_BUSY_MAN,        // virtual goood id
            PRODUCT_ID_CHARACTER_BUSY_MAN,        // name
            PRODUCT_ID_CHARACTER_BUSY_MAN,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_BUSY_MAN, 1.99)
    );
    
    public static VirtualGood LTVG_CHARACTER_TIZIANO = new LifetimeVG (
            PRODUCT_ID_CHARACTER_TIZIANO,        // virtual goood id
            PRODUCT_ID_CHARACTER_TIZIANO,        // name
            PRODUCT_ID_CHARACTER_TIZIANO,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_TIZIANO, 2.99)
    );

    /// <summary>
    /// m_baboon is a character, separate from the hat "baboon" further down. The two have different
    /// fields, item ids and market products, so the store keeps them apart.
    /// </summary>
    public static VirtualGood LTVG_CHARACTER_M_BABOON = new LifetimeVG (
        PRODUCT_ID_CHARACTER_M_BABOON,        // virtual goood id
        PRODUCT_ID_CHARACTER_M_BABOON,        // name
        PRODUCT_ID_CHARACTER_M_BABOON,        // description
        new PurchaseWithMarket(PRODUCT_ID_CHARACTER_M_BABOON, 2.99)
        );
    
    /// <summary>
    /// joe is the last of the six 0.99 characters; the three characters after it are priced 1.99,
    /// 1.99 and 2.99.
    /// </summary>
    public static VirtualGood LTVG_CHARACTER_JOE = new LifetimeVG (
            PRODUCT_ID_CHARACTER_JOE,        // virtual goood id
            PRODUCT_ID_CHARACTER_JOE,        // name
            PRODUCT_ID_CHARACTER_JOE,        // description

            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_JOE, 0.99)
    );
    
    public static VirtualGood LTVG_CHARACTER_MAD_MAX = new LifetimeVG (
            PRODUCT_ID_CHARACTER_MAD_MAX,        // virtual goood id
            PRODUCT_ID_CHARACTER_MAD_MAX,        // name
            PRODUCT_ID_CHARACTER_MAD_MAX,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_MAD_MAX, 1.99)
    );
    
    public static VirtualGood LTVG_CHARACTER_MR_HIDE = new LifetimeVG (
            PRODUCT_ID_CHARACTER_MR_HIDE,        // virtual goood id
            PRODUCT_ID_CHARACTER_MR_HIDE,        // name
            PRODUCT_ID_CHARACTER_MR_HIDE,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_MR_HIDE, 1.99)
    );
    
    /// <summary>
    /// Last character; the character block ends here with 30 goods. In both the category list and
    /// the GetGoods array this good is the thirtieth entry, just before the first hat.
    /// </summary>
    public static VirtualGood LTVG_CHARACTER_SCROOGE = new LifetimeVG (
            PRODUCT_ID_CHARACTER_SCROOGE,        // virtual goood id
            PRODUCT_ID_CHARACTER_SCROOGE,        // name
            PRODUCT_ID_CHARACTER_SCROOGE,        // description
            new PurchaseWithMarket(PRODUCT_ID_CHARACTER_SCROOGE, 2.99)
    );

    /// <summary>
    /// First hat, built exactly like a character; nothing in the type or the purchase marks a hat
    /// as a hat, only the constant and field names do. Hats split 10 at 2.99, 9 at 1.99 and 10 at
    /// 0.99, which is 57.71 for the set, or 121.41 for the whole catalog with the characters.
    /// </summary>
    public static VirtualGood LTVG_GRAVITY_HAT_SENNA = new LifetimeVG (
            PRODUCT_ID_GRAVITY_HAT_SENNA, // virtual goood id
            PRODUCT_ID_GRAVITY_HAT_SENNA,        // name
            PRODUCT_ID_GRAVITY_HAT_SENNA,        // description
            new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_SENNA, 2.99)
    );
    
    public static VirtualGood LTVG_GRAVITY_HAT_HELMET_NASA = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_HELMET_NASA, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_HELMET_NASA,        // name
        PRODUCT_ID_GRAVITY_HAT_HELMET_NASA,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_HELMET_NASA, 2.99)
        );
    
    public static VirtualGood LTVG_GRAVITY_HAT_INVISIBLE = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_INVISIBLE, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_INVISIBLE,        // name
        PRODUCT_ID_GRAVITY_HAT_INVISIBLE,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_INVISIBLE, 2.99)
        );
    
    public static VirtualGood LTVG_GRAVITY_HAT_BABOON = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_BABOON, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_BABOON,        // name
        PRODUCT_ID_GRAVITY_HAT_BABOON,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_BABOON, 2.99)
        );
    
    public static VirtualGood LTVG_GRAVITY_HAT_FROG_PURPLE = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_FROG_PURPLE, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_FROG_PURPLE,        // name
        PRODUCT_ID_GRAVITY_HAT_FROG_PURPLE,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_FROG_PURPLE, 2.99)
        );
    
    public static VirtualGood LTVG_GRAVITY_HAT_HELMET_PURPLE = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_HELMET_PURPLE, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_HELMET_PURPLE,        // name
        PRODUCT_ID_GRAVITY_HAT_HELMET_PURPLE,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_HELMET_PURPLE, 2.99)
        );
    
    public static VirtualGood LTVG_GRAVITY_HAT_CHICKEN = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_CHICKEN, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_CHICKEN,        // name
        PRODUCT_ID_GRAVITY_HAT_CHICKEN,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_CHICKEN, 2.99)
        );
    
    public static VirtualGood LTVG_GRAVITY_HAT_LION = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_LION, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_LION,        // name
        PRODUCT_ID_GRAVITY_HAT_LION,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_LION, 2.99)
        );
    
    public static VirtualGood LTVG_GRAVITY_HAT_POOL_BALL = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_POOL_BALL, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_POOL_BALL,        // name
        PRODUCT_ID_GRAVITY_HAT_POOL_BALL,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_POOL_BALL, 2.99)
        );
    
    /// <summary>
    /// Start of the nine 1.99 hats, running through owl. Unlike the characters, the hats are
    /// declared in descending price order, apart from piggy_bank at the very end.
    /// </summary>
    public static VirtualGood LTVG_GRAVITY_HAT_SPIDER = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_SPIDER, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_SPIDER,        // name
        PRODUCT_ID_GRAVITY_HAT_SPIDER,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_SPIDER, 1.99)
        );
    
    public static VirtualGood LTVG_GRAVITY_HAT_BEE = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_BEE, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_BEE,        // name
        PRODUCT_ID_GRAVITY_HAT_BEE,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_BEE, 1.99)
        );
    
    public static VirtualGood LTVG_GRAVITY_HAT_EYE = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_EYE, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_EYE,        // name
        PRODUCT_ID_GRAVITY_HAT_EYE,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_EYE, 1.99)
        );
    
    public static VirtualGood LTVG_GRAVITY_HAT_CLOCK = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_CLOCK, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_CLOCK,        // name
        PRODUCT_ID_GRAVITY_HAT_CLOCK,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_CLOCK, 1.99)
        );
    
    public static VirtualGood LTVG_GRAVITY_HAT_CAT = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_CAT, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_CAT,        // name
        PRODUCT_ID_GRAVITY_HAT_CAT,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_CAT, 1.99)
        );
    
    public static VirtualGood LTVG_GRAVITY_HAT_FOX = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_FOX, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_FOX,        // name
        PRODUCT_ID_GRAVITY_HAT_FOX,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_FOX, 1.99)
        );
    
    public static VirtualGood LTVG_GRAVITY_HAT_FLY = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_FLY, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_FLY,        // name
        PRODUCT_ID_GRAVITY_HAT_FLY,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_FLY, 1.99)
        );
    
    public static VirtualGood LTVG_GRAVITY_HAT_PANDA = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_PANDA, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_PANDA,        // name
        PRODUCT_ID_GRAVITY_HAT_PANDA,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_PANDA, 1.99)
        );
    
    public static VirtualGood LTVG_GRAVITY_HAT_OWL = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_OWL, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_OWL,        // name
        PRODUCT_ID_GRAVITY_HAT_OWL,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_OWL, 1.99)
        );
    
    /// <summary>
    /// Start of the ten 0.99 hats, running through earth.
    /// </summary>
    public static VirtualGood LTVG_GRAVITY_HAT_LEMON = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_LEMON, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_LEMON,        // name
        PRODUCT_ID_GRAVITY_HAT_LEMON,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_LEMON, 0.99)
        );
    public static VirtualGood LTVG_GRAVITY_HAT_DONKEY = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_DONKEY, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_DONKEY,        // name
        PRODUCT_ID_GRAVITY_HAT_DONKEY,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_DONKEY, 0.99)
        );
    
    public static VirtualGood LTVG_GRAVITY_HAT_FROG_GREEN = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_FROG_GREEN, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_FROG_GREEN,        // name
        PRODUCT_ID_GRAVITY_HAT_FROG_GREEN,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_FROG_GREEN, 0.99)
        );
    public static VirtualGood LTVG_GRAVITY_HAT_REINDEER = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_REINDEER, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_REINDEER,        // name
        PRODUCT_ID_GRAVITY_HAT_REINDEER,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_REINDEER, 0.99)
        );
    
    public static VirtualGood LTVG_GRAVITY_HAT_BOX = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_BOX, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_BOX,        // name
        PRODUCT_ID_GRAVITY_HAT_BOX,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_BOX, 0.99)
        );
    
    public static VirtualGood LTVG_GRAVITY_HAT_DONUT = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_DONUT, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_DONUT,        // name
        PRODUCT_ID_GRAVITY_HAT_DONUT,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_DONUT, 0.99)
        );
    
    public static VirtualGood LTVG_GRAVITY_HAT_PENGUIN = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_PENGUIN, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_PENGUIN,        // name
        PRODUCT_ID_GRAVITY_HAT_PENGUIN,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_PENGUIN, 0.99)
        );
    
    public static VirtualGood LTVG_GRAVITY_HAT_CRAB = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_CRAB, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_CRAB,        // name
        PRODUCT_ID_GRAVITY_HAT_CRAB,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_CRAB, 0.99)
        );
    /// <summary>
    /// dummy_hat is a separate good from the character "dummy"; the suffix is all that keeps the
    /// two item ids and market products apart.
    /// </summary>
    public static VirtualGood LTVG_GRAVITY_HAT_DUMMY_HAT = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_DUMMY_HAT, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_DUMMY_HAT,        // name
        PRODUCT_ID_GRAVITY_HAT_DUMMY_HAT,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_DUMMY_HAT, 0.99)
        );
    
    /// <summary>
    /// earth is the last of the ten 0.99 hats. The hat tiers add up as 10 × 2.99 = 29.90, 9 × 1.99
    /// = 17.91 and 10 × 0.99 = 9.90.
    /// </summary>
    public static VirtualGood LTVG_GRAVITY_HAT_EARTH = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_EARTH, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_EARTH,        // name
        PRODUCT_ID_GRAVITY_HAT_EARTH,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_EARTH, 0.99)
        );
    
    /// <summary>
    /// piggy_bank is the last good declared and returns to 2.99 after the 0.99 run, making it the
    /// tenth top-tier hat. Like every other good, it must stay above GENERAL_CATEGORY.
    /// </summary>
    public static VirtualGood LTVG_GRAVITY_HAT_PIGGY_BANK = new LifetimeVG (
        PRODUCT_ID_GRAVITY_HAT_PIGGY_BANK, // virtual goood id
        PRODUCT_ID_GRAVITY_HAT_PIGGY_BANK,        // name
        PRODUCT_ID_GRAVITY_HAT_PIGGY_BANK,        // description
        new PurchaseWithMarket(PRODUCT_ID_GRAVITY_HAT_PIGGY_BANK, 2.99)
        );




    /// <summary>
    /// Groups every good under the one name "General". The list is built from each good's ItemId
    /// while the static fields initialize in declaration order, so every good must already exist at
    /// this point. A good declared below this field would still be null here, and reading its
    /// ItemId would make the type initializer throw. The list holds 59 ids in the same order as
    /// GetGoods, and a good added to one must be added to the other by hand.
    /// </summary>
    public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
                                                                         "General",
                                                                         new List<string> { 
            LTVG_CHARACTER_TIN_MAN.ItemId, 
            LTVG_CHARACTER_JIMMY.ItemId, 
            LTVG_CHARACTER_CUTIE.ItemId, 
            LTVG_CHARACTER_DUMMY.ItemId, 
            LTVG_CHARACTER_MR_BONE.ItemId, 
            LTVG_CHARACTER_MR_WHY.ItemId, 
            LTVG_CHARACTER_OLD_MAN.ItemId, 
            LTVG_CHARACTER_BIG_BONED.ItemId, 
            LTVG_CHARACTER_JOCKEY.ItemId, 
            LTVG_CHARACTER_SACHER.ItemId, 
            LTVG_CHARACTER_ADAM.ItemId, 
            LTVG_CHARACTER_MANLIO.ItemId, 
            LTVG_CHARACTER_ARACNO.ItemId, 
            LTVG_CHARACTER_FLEA_MAN.ItemId, 
            LTVG_CHARACTER_DON_ALDO.ItemId, 
            LTVG_CHARACTER_MR_SLOTH.ItemId, 
            LTVG_CHARACTER_Z_BETTY.ItemId, 
            LTVG_CHARACTER_DRUMMER.ItemId, 
            LTVG_CHARACTER_JORDY.ItemId, 
            LTVG_CHARACTER_CAT_LADY.ItemId, 
            LTVG_CHARACTER_AB_NORM.ItemId, 
            LTVG_CHARACTER_MUMMY.ItemId, 
            LTVG_CHARACTER_D_HELMET.ItemId, 
            LTVG_CHARACTER_BUSY_MAN.ItemId, 
            LTVG_CHARACTER_TIZIANO.ItemId, 
            LTVG_CHARACTER_M_BABOON.ItemId, 
            LTVG_CHARACTER_JOE.ItemId, 
            LTVG_CHARACTER_MAD_MAX.ItemId, 
            LTVG_CHARACTER_MR_HIDE.ItemId, 
            LTVG_CHARACTER_SCROOGE.ItemId, 
            LTVG_GRAVITY_HAT_SENNA.ItemId, 
            LTVG_GRAVITY_HAT_HELMET_NASA.ItemId, 
            LTVG_GRAVITY_HAT_INVISIBLE.ItemId, 
            LTVG_GRAVITY_HAT_BABOON.ItemId, 
            LTVG_GRAVITY_HAT_FROG_PURPLE.ItemId, 
            LTVG_GRAVITY_HAT_HELMET_PURPLE.ItemId, 
            LTVG_GRAVITY_HAT_CHICKEN.ItemId, 
            LTVG_GRAVITY_HAT_LION.ItemId, 
            LTVG_GRAVITY_HAT_POOL_BALL.ItemId, 
            LTVG_GRAVITY_HAT_SPIDER.ItemId, 
            LTVG_GRAVITY_HAT_BEE.ItemId, 
            LTVG_GRAVITY_HAT_EYE.ItemId, 
            LTVG_GRAVITY_HAT_CLOCK.ItemId, 
            LTVG_GRAVITY_HAT_CAT.ItemId, 
            LTVG_GRAVITY_HAT_FOX.ItemId, 
            LTVG_GRAVITY_HAT_FLY.ItemId, 
            LTVG_GRAVITY_HAT_PANDA.ItemId, 
            LTVG_GRAVITY_HAT_OWL.ItemId, 
            LTVG_GRAVITY_HAT_LEMON.ItemId, 
            LTVG_GRAVITY_HAT_DONKEY.ItemId, 
            LTVG_GRAVITY_HAT_FROG_GREEN.ItemId, 
            LTVG_GRAVITY_HAT_REINDEER.ItemId, 
            LTVG_GRAVITY_HAT_BOX.ItemId, 
            LTVG_GRAVITY_HAT_DONUT.ItemId, 
            LTVG_GRAVITY_HAT_PENGUIN.ItemId, 
            LTVG_GRAVITY_HAT_CRAB.ItemId, 
            LTVG_GRAVITY_HAT_DUMMY_HAT.ItemId, 
            LTVG_GRAVITY_HAT_EARTH.ItemId,
            LTVG_GRAVITY_HAT_PIGGY_BANK.ItemId
        }
                                                                         );
    //IStoreAsset methods

    /**
	 * see parent
	 */
    public int GetVersion()
    {
        // A fixed catalog version. Nothing here derives it from the goods, so adding, removing or
        // repricing a good leaves it at 0 unless it is changed by hand.
        return 0;
    }
    
    /**
	 * see parent
	 */
    public VirtualCurrency[] GetCurrencies() 
    {
        // No virtual currencies: every good is paid for through PurchaseWithMarket, so no currency
        // has anything to buy. An empty array is returned, not null.
        return new VirtualCurrency[] {};
    }

    /**
	 * see parent
	 */
    public VirtualGood[] GetGoods() 
    {
        // Builds a fresh array on every call, but its 59 entries are the same static good objects
        // each time. A change made to a good through one array is seen through every other and
        // through the fields. The order matches GENERAL_CATEGORY: 30 characters, then 29 hats
        // ending with piggy_bank.
        return new VirtualGood[] {
            LTVG_CHARACTER_TIN_MAN,
            LTVG_CHARACTER_JIMMY,
            LTVG_CHARACTER_CUTIE,
            LTVG_CHARACTER_DUMMY,
            LTVG_CHARACTER_MR_BONE,
            LTVG_CHARACTER_MR_WHY,
            LTVG_CHARACTER_OLD_MAN,
            LTVG_CHARACTER_BIG_BONED,
            LTVG_CHARACTER_JOCKEY,
            LTVG_CHARACTER_SACHER,
            LTVG_CHARACTER_ADAM,
            LTVG_CHARACTER_MANLIO,
            LTVG_CHARACTER_ARACNO,
            LTVG_CHARACTER_FLEA_MAN,
            LTVG_CHARACTER_DON_ALDO,
            LTVG_CHARACTER_MR_SLOTH,
            LTVG_CHARACTER_Z_BETTY,
            LTVG_CHARACTER_DRUMMER,
            LTVG_CHARACTER_JORDY,
            LTVG_CHARACTER_CAT_LADY,
            LTVG_CHARACTER_AB_NORM,
            LTVG_CHARACTER_MUMMY,
            LTVG_CHARACTER_D_HELMET,
            LTVG_CHARACTER_BUSY_MAN,
            LTVG_CHARACTER_TIZIANO,
            LTVG_CHARACTER_M_BABOON,
            LTVG_CHARACTER_JOE,
            LTVG_CHARACTER_MAD_MAX,
            LTVG_CHARACTER_MR_HIDE,
            LTVG_CHARACTER_SCROOGE,
            LTVG_GRAVITY_HAT_SENNA,
            LTVG_GRAVITY_HAT_HELMET_NASA,
            LTVG_GRAVITY_HAT_INVISIBLE,
            LTVG_GRAVITY_HAT_BABOON,
            LTVG_GRAVITY_HAT_FROG_PURPLE,
            LTVG_GRAVITY_HAT_HELMET_PURPLE,
            LTVG_GRAVITY_HAT_CHICKEN,
            LTVG_GRAVITY_HAT_LION,
            LTVG_GRAVITY_HAT_POOL_BALL,
            LTVG_GRAVITY_HAT_SPIDER,
            LTVG_GRAVITY_HAT_BEE,
            LTVG_GRAVITY_HAT_EYE,
            LTVG_GRAVITY_HAT_CLOCK,
            LTVG_GRAVITY_HAT_CAT,
            LTVG_GRAVITY_HAT_FOX,
            LTVG_GRAVITY_HAT_FLY,
            LTVG_GRAVITY_HAT_PANDA,
            LTVG_GRAVITY_HAT_OWL,
            LTVG_GRAVITY_HAT_LEMON,
            LTVG_GRAVITY_HAT_DONKEY,
            LTVG_GRAVITY_HAT_FROG_GREEN,
            LTVG_GRAVITY_HAT_REINDEER,
            LTVG_GRAVITY_HAT_BOX,
            LTVG_GRAVITY_HAT_DONUT,
            LTVG_GRAVITY_HAT_PENGUIN,
            LTVG_GRAVITY_HAT_CRAB,
            LTVG_GRAVITY_HAT_DUMMY_HAT,
            LTVG_GRAVITY_HAT_EARTH,
            LTVG_GRAVITY_HAT_PIGGY_BANK
        };
    }

    /**
	 * see parent
	 */
    public VirtualCurrencyPack[] GetCurrencyPacks() 
    {
        // Empty, matching the empty currency list: with no currency there is no pack of it to
        // sell.
        return new VirtualCurrencyPack[] {};
    }

    /**
	 * see parent
	 */
    public VirtualCategory[] GetCategories() 
    {
        // A new one-element array around the shared GENERAL_CATEGORY. Every good GetGoods returns
        // is listed in it, so no good is left outside a category.
        return new [] {GENERAL_CATEGORY};
    }
}
