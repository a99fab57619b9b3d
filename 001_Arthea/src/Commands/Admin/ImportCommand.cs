/*
 * Imports areas written in the ROM text format into the running game, either from one area file or
 * from a .lst file that names one area file per word up to '$'. Process drives the import: it
 * opens a RomReader over the file, reads each '#' section header and hands the reader to the
 * matching LoadRom method, which consumes that section's records and appends a summary line to the
 * shared report buffer. Rooms, item templates, mob templates and resets are gathered on a fresh
 * Area held in currentArea, and only after the whole file has been parsed are they attached and
 * registered in the global lists. Helps and socials go straight into their global lists. AREADATA
 * must come before rooms, objects, mobiles and resets, which throw without it, and shops find
 * their keepers only among mobiles read earlier in the same file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using Arthea.Affects;
using Arthea.Affects.Enums;
using Arthea.Connections.Players;
using Arthea.Continents;
using Arthea.Continents.Areas;
using Arthea.Continents.Areas.Characters;
using Arthea.Continents.Areas.Characters.Enums;
using Arthea.Continents.Areas.Items;
using Arthea.Continents.Areas.Items.Enums;
using Arthea.Continents.Areas.Items.ItemTypes;
using Arthea.Continents.Areas.Resets;
using Arthea.Continents.Areas.Rooms;
using Arthea.Continents.Areas.Rooms.Enums;
using Arthea.Continents.Areas.Rooms.Exits;
using Arthea.Globals;
using Arthea.Helps;
using Arthea.Races;
using Arthea.Socials;
using Arthea.Abilities;
using Arthea.Abilities.Spells;
using Arthea.Helps.Enums;

namespace Arthea.Commands.Admin {
    /// <summary>
    /// Admin-level command whose parsing state lives in fields, so the nested calls made for a .lst
    /// import reuse that state and reset it for each file.
    /// </summary>
    public class ImportCommand : Command {
        /// <summary>
        /// Area being built from the current file. It is null until an AREADATA section is read,
        /// and that null is how the room, object, mobile and reset loaders detect a missing header.
        /// </summary>
        private Area currentArea;
        /// <summary>
        /// Cursor over the single file being imported. It is replaced for each file, while a .lst
        /// import keeps its own local reader for the list.
        /// </summary>
        private RomReader reader;
        /// <summary>
        /// Report text for one file. It is cleared when each file starts and paged to the player
        /// when that file ends.
        /// </summary>
        private readonly StringBuilder writer = new StringBuilder();

        public ImportCommand()
            : base("import", "Imports area files with different formats.", Levels.Admin) {
        }

        /// <summary>
        /// Reads key and value pairs up to 'End'. The file name must contain a '.', because
        /// FileName is the part before the last one: 'midgaard.are' gives 'midgaard'.
        /// </summary>
        private void LoadRomArea(FileSystemInfo file) {
            currentArea = new Area();
            currentArea.FileName = file.Name.Substring(0, file.Name.LastIndexOf('.'));

            while (!reader.EndOfFile) {
                string key = reader.ReadWord();
                switch (key.ToLower()) {
                    case "credits":
                        currentArea.Credits = reader.ReadString();
                        break;
                    case "name":
                        currentArea.Name = reader.ReadString();
                        break;
                    case "security":
                        // Security and builders values are read only to move past them.
                        reader.ReadNumber();
                        break;
                    case "vnums":
                        // Two numbers give the area's id range: 'VNUMs 3000 3399' sets BaseId to
                        // 3000 and MaxId to 3399.
                        currentArea.BaseId = (uint)reader.ReadNumber();
                        currentArea.MaxId = (uint)reader.ReadNumber();
                        break;
                    case "builders":
                        reader.ReadString();
                        break;
                    case "end":
                        // The 'Importing' line is written only when End is reached, so it can name
                        // the area even though Name may be read after other keys.
                        writer.AppendLine("Importing " + currentArea.Name + "...");
                        return;
                    default:
                        // An unknown key is reported and the rest of its line is skipped, so its
                        // values are not misread as the next key.
                        writer.AppendLine("Invalid area key " + key);
                        reader.ReadLine();
                        break;
                }
            }
        }

        /// <summary>
        /// Each record is a level number, then a keyword string and a text string, each ended by
        /// '~'. A keyword string of exactly '$' ends the section.
        /// </summary>
        private void LoadRomHelps() {
            int counter = 0;

            while (!reader.EndOfFile) {
                Help h = new Help();
                int level = reader.ReadNumber();

                // Levels of 51 and above put the help in the Admin category, and lower levels keep
                // the Help's own category.
                if (level >= 51)
                    h.Category = HelpCategory.Admin;

                // The whole keyword string goes in as a single entry, so Contains("$") matches
                // only when '$' was the entire string.
                h.Keywords.Add(reader.ReadString());

                if (h.Keywords.Contains("$"))
                    break;

                h.Text = reader.ReadString();
                // Helps go directly to the global list and not to currentArea, so they are kept
                // even when the file has no AREADATA.
                Lists.Helps.Add(h);
                counter++;
            }
            writer.AppendLine("\timported " + counter + " helps.");
        }

        /// <summary>
        /// Records are '#vnum' followed by name, description, one discarded number, flags and
        /// sector, then lettered sub-records up to 'S'. '#0' ends the section.
        /// </summary>
        private void LoadRomRooms() {
            if (currentArea == null)
                throw new Exception("LoadRomRooms: No area seen yet.");

            while (!reader.EndOfFile) {
                if (reader.ReadLetter() != '#')
                    throw new Exception("LoadRomRooms: '#' not found.");

                uint vnum = (uint)reader.ReadNumber();
                if (vnum == 0U)
                    break;

                // Duplicates are checked against rooms already registered globally, so importing
                // the same file twice fails at its first room.
                if (Lists.Rooms.ContainsKey(vnum))
                    throw new Exception("Room " + vnum + " already exists.");

                Room r = new Room();
                r.Id = vnum;
                r.Name = reader.ReadString();
                r.Description = reader.ReadString();
                // This number is read and discarded.
                reader.ReadNumber();
                r.Flags = RomRoomFlagConvert();
                r.Type = RomRoomSectorConvert();

                // Sub-record loop. H and M numbers, C strings, E string pairs and O strings are
                // consumed and dropped, and only D builds something, an exit.
                bool roomDone = false;
                while (!roomDone && !reader.EndOfFile) {
                    char letter = reader.ReadLetter();

                    switch (letter) {
                        case 'S':
                            roomDone = true;
                            break;
                        case 'H':
                            reader.ReadNumber();
                            break;
                        case 'M':
                            reader.ReadNumber();
                            break;
                        case 'C':
                            reader.ReadString();
                            break;
                        case 'D': {
                                // An exit record is a direction number, a description and a
                                // keyword string, a lock code, a key vnum and the target room
                                // vnum, read in that order.
                                Direction dir = RomDirectionConvert();
                                Exit exit = new Exit();

                                exit.Description = reader.ReadString();
                                exit.Keyword = reader.ReadString();
                                int locks = reader.ReadNumber();
                                int romKey = reader.ReadNumber();
                                // A negative key, such as -1, becomes 0.
                                exit.Key = (romKey < 0) ? 0U : (uint)romKey;
                                exit.ToRoom = new ToRoom((uint)reader.ReadNumber());
                                exit.Direction = dir;

                                // Lock codes 1 to 5 each add one fixed flag value to the exit. 0
                                // and any other code add none.
                                switch (locks) {
                                    case 1:
                                        exit.Flags.Add(3);
                                        break;
                                    case 2:
                                        exit.Flags.Add(7);
                                        break;
                                    case 3:
                                        exit.Flags.Add(15);
                                        break;
                                    case 4:
                                        exit.Flags.Add(23);
                                        break;
                                    case 5:
                                        exit.Flags.Add(31);
                                        break;

                                    case 0:
                                    default:
                                        break;
                                }
                                r.Exits.Add(exit);
                            }
                            break;
                        case 'E':
                            reader.ReadString();
                            reader.ReadString();
                            break;
                        case 'O':
                            reader.ReadString();
                            break;

                        // An unexpected letter is pushed back and ends the room. The outer loop
                        // then reads it and throws unless it is the '#' of the next record.
                        default:
                            writer.AppendLine("\troom flag " + letter + "  not found");
                            reader.UnRead();
                            roomDone = true;
                            break;
                    }
                }

                // Rooms collect on the area and reach Lists.Rooms only when Process finishes the
                // file.
                currentArea.Rooms.Add(r);
            }

            // The count is taken from the area, so a second ROOMS section in the same file reports
            // the running total.
            writer.AppendLine("\timported " + currentArea.Rooms.Count + " rooms.");
        }

        /// <summary>
        /// Maps door numbers 0 to 5 to directions. Any other number throws, which aborts the import
        /// of this file.
        /// </summary>
        private Direction RomDirectionConvert() {
            int dir = reader.ReadNumber();
            switch (dir) {
                case 0: return Direction.North;
                case 1: return Direction.East;
                case 2: return Direction.South;
                case 3: return Direction.West;
                case 4: return Direction.Up;
                case 5: return Direction.Down;
                default: throw new Exception("Invalid direction on room " + dir);
            }
        }

        /// <summary>
        /// Sectors 6 and 7 both map to Water. 8 and any unlisted value are reported and fall back
        /// to Inside.
        /// </summary>
        private RoomType RomRoomSectorConvert() {
            int sector = reader.ReadNumber();
            switch (sector) {
                case 0: return RoomType.Inside;
                case 1: return RoomType.City;
                case 2: return RoomType.Field;
                case 3: return RoomType.Forest;
                case 4: return RoomType.Hills;
                case 5: return RoomType.Mountain;
                case 6: return RoomType.Water;
                case 7: return RoomType.Water;
                case 9: return RoomType.Air;
                case 10: return RoomType.Desert;
                default:
                    writer.AppendLine("\tunknown sector type " + sector);
                    return RoomType.Inside;
            }
        }

        /// <summary>
        /// Reads the room flag field. It must be consumed here so that the sector number is read
        /// from the right place.
        /// </summary>
        private RoomFlags RomRoomFlagConvert() {
            Dictionary<char, ulong> conversions = new Dictionary<char, ulong>();
            ulong flags = reader.ReadFlag();
            RoomFlags roomFlags = new RoomFlags();

            foreach (var convert in conversions)
                if (Flag.Has(flags, RomReader.FlagConvert(convert.Key)))
                    roomFlags.Add(convert.Value);

            return roomFlags;
        }

        /// <summary>
        /// Shop lines begin with the keeper's vnum and end with "0". Five buy-type numbers are
        /// skipped, and so is the rest of each line (a comment). A shop whose keeper is not in this
        /// area is counted but attached to nobody.
        /// </summary>
        private void LoadRomShops() {
            int counter = 0;
            while (!reader.EndOfFile) {
                uint vnum = (uint)reader.ReadNumber();
                if (vnum == 0)
                    break;

                for (int i = 0; i < 5; i++)
                    reader.ReadNumber();

                Shop shop = new Shop();
                shop.ProfitBuy = (short)reader.ReadNumber();
                shop.ProfitSell = (short)reader.ReadNumber();
                shop.OpenHour = (short)reader.ReadNumber();
                shop.CloseHour = (short)reader.ReadNumber();
                reader.ReadLine();
                if (currentArea.Characters.ContainsKey(vnum))
                    currentArea.Characters[vnum].Shop = shop;
                counter++;
            }

            writer.AppendLine("\timported " + counter + " shops.");
        }

        /// <summary>
        /// Each line is 'M vnum name', a '*' comment or 'S'. Every line except 'S' has its
        /// remainder skipped, and specials are read but not stored.
        /// </summary>
        private void LoadRomSpecials() {
            while (!reader.EndOfFile) {
                char letter = reader.ReadLetter();
                switch (letter) {
                    case 'S':
                        return;
                    case 'M':
                        reader.ReadNumber();
                        reader.ReadWord();
                        break;
                    case '*':
                        break;
                    default:
                        // An unknown letter is reported and its line skipped, so parsing
                        // continues.
                        writer.AppendLine("\timport specials: letter " + letter + " not found.");
                        break;
                }
                reader.ReadLine();
            }
        }

        /// <summary>
        /// Each social is a name line followed by up to eight message lines. '#0' in place of a
        /// name ends the section.
        /// </summary>
        private void LoadRomSocials() {
            int i = 0;
            Social social = null;
            // i counts passes, including the one that meets '#0', and ++i > 0 holds while i stays
            // positive, so end of file and '#0' decide when the loop stops. With one social, i is
            // 2 at the break and the report says 1.
            while (!reader.EndOfFile && ++i > 0) {
                // A social is added at the start of the next pass, so a social whose messages end
                // early on '#' is still registered.
                if (social != null)
                    SocialList.Add(social);

                string text = reader.ReadWord();
                if (text == "#0")
                    break;

                social = new Social(text);

                // Skips the rest of the name line before the messages.
                reader.ReadLine();
                text = reader.ReadLine();

                // Messages come in a fixed order: char no-arg, others no-arg, char found, others
                // found, victim found, char not found, char self, others self. A '#' line ends
                // this social early, and '$' leaves that one message unset.
                if (text == "#")
                    continue;
                if (text != "$")
                    social.CharNoArg = text;

                text = reader.ReadLine();
                if (text == "#")
                    continue;
                if (text != "$")
                    social.OthersNoArg = text;

                text = reader.ReadLine();
                if (text == "#")
                    continue;
                if (text != "$")
                    social.CharFound = text;

                text = reader.ReadLine();
                if (text == "#")
                    continue;
                if (text != "$")
                    social.OthersFound = text;

                text = reader.ReadLine();
                if (text == "#")
                    continue;
                if (text != "$")
                    social.VictimFound = text;

                text = reader.ReadLine();
                if (text == "#")
                    continue;
                if (text != "$")
                    social.CharNotFound = text;

                text = reader.ReadLine();
                if (text == "#")
                    continue;
                if (text != "$")
                    social.CharSelf = text;

                text = reader.ReadLine();
                if (text == "#")
                    continue;
                if (text != "$")
                    social.OthersSelf = text;
            }
            writer.AppendLine("\timported " + (i - 1) + " socials.");
        }

        /// <summary>
        /// Records are '#vnum', three strings, one discarded string, a type word, extra and wear
        /// flags, five type-specific values, then level, weight, cost and a condition letter, then
        /// optional A, F and E sub-records. '#0' ends the section.
        /// </summary>
        private void LoadRomObjects() {
            if (currentArea == null)
                throw new Exception("LoadRomObjects: area not seen yet");

            while (!reader.EndOfFile) {
                if (reader.ReadLetter() != '#')
                    throw new Exception("LoadRomObjects: # not found");

                uint vnum = (uint)reader.ReadNumber();
                if (vnum == 0)
                    break;

                // As with rooms, duplicates are checked against the global item list.
                if (Lists.ItemIndexes.ContainsKey(vnum))
                    throw new Exception("Item " + vnum + " already exists.");

                ItemIndex index = new ItemIndex();
                index.Id = vnum;
                index.Name = reader.ReadString();
                index.ShortDescr = reader.ReadString();
                index.RoomDescr = reader.ReadString();
                reader.ReadString();

                string type = reader.ReadWord();

                // The wear-flag results are merged into the same ItemFlags as the extra flags.
                index.Flags = RomConvertExtraFlags();
                index.Flags.Add(RomConvertWearFlags());

                // Every branch, default included, consumes exactly five values, so the level,
                // weight and cost that follow are read from the right place. Unknown types keep no
                // type data.
                switch (type.ToLower()) {
                    case "weapon":
                        WeaponItem weapon = new WeaponItem();
                        String weaponType = reader.ReadWord();
                        // Picks the first WeaponClass name for which IsPrefixOf holds with the
                        // file's word. If none does, Find returns null and Enum.Parse throws,
                        // which aborts the import of this file.
                        weapon.WeaponClass = (WeaponClass)Enum.Parse(typeof(WeaponClass),
                            Array.Find<string>(Enum.GetNames(typeof(WeaponClass)),
                                delegate(string name) {
                                    return weaponType.IsPrefixOf(name);
                                }));
                        // Dice count, then sides: '2 5' sets Dice to 2 and DiceSides to 5.
                        weapon.Dice = reader.ReadNumber();
                        weapon.DiceSides = reader.ReadNumber();
                        weapon.AttackType = reader.ReadWord();
                        weapon.Flags = RomConvertWeaponFlags();
                        index.Type = weapon;
                        break;

                    case "container":
                        ContainerItem container = new ContainerItem();
                        container.Weight = reader.ReadNumber();
                        container.Flags = RomConvertContainerFlags();
                        // The third value is the container's key vnum, and the last two values are
                        // read and dropped.
                        container.Key = (uint)reader.ReadNumber();
                        reader.ReadFlag();
                        reader.ReadFlag();
                        index.Type = container;
                        break;

                    case "fountain":
                    // Fountains and drink containers share one item type, and the liquid is kept
                    // as its name word.
                    case "drink":
                        DrinkContainerItem drink = new DrinkContainerItem();
                        drink.LiquidTotal = reader.ReadNumber();
                        drink.LiquidLeft = reader.ReadNumber();
                        drink.Liquid = reader.ReadWord();
                        reader.ReadFlag();
                        reader.ReadFlag();
                        index.Type = drink;
                        break;

                    case "wand":
                        index.Type = RomReadWandOrStaff(new WandItem());
                        break;

                    case "staff":
                        index.Type = RomReadWandOrStaff(new StaffItem());
                        break;

                    case "potion":
                        index.Type = RomReadPotionScrollOrPill(new PotionItem());
                        break;

                    case "pill":
                        index.Type = RomReadPotionScrollOrPill(new PillItem());
                        break;

                    case "scroll":
                        index.Type = RomReadPotionScrollOrPill(new ScrollItem());
                        break;

                    case "food":
                        FoodItem food = new FoodItem();
                        // The first value is taken as hours: 5 gives a FillTime of five hours.
                        food.FillTime = new TimeSpan((int)reader.ReadFlag(), 0, 0);
                        reader.ReadFlag();
                        reader.ReadFlag();
                        reader.ReadFlag();
                        reader.ReadFlag();
                        index.Type = food;
                        break;

                    case "armor":
                        ArmorItem armor = new ArmorItem();
                        armor.Armor = (int)reader.ReadFlag();
                        reader.ReadFlag();
                        reader.ReadFlag();
                        reader.ReadFlag();
                        reader.ReadFlag();
                        index.Type = armor;
                        break;

                    case "portal":
                        PortalItem portal = new PortalItem();
                        // Portal values are charges, exit flags, portal flags and target location,
                        // and the fifth value is dropped.
                        portal.Charges = (short)reader.ReadFlag();
                        portal.ExitFlags = RomConvertExitFlags();
                        portal.PortalFlags = RomConvertPortalFlags();
                        portal.Location = (uint)reader.ReadFlag();
                        reader.ReadFlag();
                        index.Type = portal;
                        break;

                    case "furniture":
                        FurnitureItem furn = new FurnitureItem();
                        // Furniture skips the first two values, converts the third and then reads
                        // the heal and mana rates.
                        reader.ReadFlag();
                        reader.ReadFlag();
                        RomConvertFurnitureFlags(furn);
                        furn.HealRate = (int)reader.ReadFlag();
                        furn.ManaRate = (int)reader.ReadFlag();
                        index.Type = furn;
                        break;

                    case "money":
                        MoneyItem money = new MoneyItem();
                        money.Gold = (uint)reader.ReadFlag();
                        reader.ReadFlag();
                        reader.ReadFlag();
                        reader.ReadFlag();
                        reader.ReadFlag();
                        index.Type = money;
                        break;

                    default:
                        reader.ReadFlag();
                        reader.ReadFlag();
                        reader.ReadFlag();
                        reader.ReadFlag();
                        reader.ReadFlag();
                        break;
                }

                // Level is cast to byte and weight to ushort, so out-of-range values wrap in the
                // default unchecked context.
                index.Level = (byte)reader.ReadNumber();
                index.Weight = (ushort)reader.ReadNumber();
                index.Cost = reader.ReadNumber();

                // The condition letter maps to a percentage: 'W' gives 50. C, E, F, Q and any
                // other letter give 100.
                switch (reader.ReadLetter()) {
                    case 'P':
                        index.Condition = 100;
                        break;
                    case 'G':
                        index.Condition = 90;
                        break;
                    case 'A':
                        index.Condition = 75;
                        break;
                    case 'W':
                        index.Condition = 50;
                        break;
                    case 'D':
                        index.Condition = 25;
                        break;
                    case 'B':
                        index.Condition = 10;
                        break;
                    case 'R':
                        index.Condition = 0;
                        break;
                    case 'C':
                    case 'E':
                    case 'F':
                    case 'Q':
                    default:
                        index.Condition = 100;
                        break;
                }

                // Sub-record loop. Any letter other than A, F or E is pushed back and ends the
                // item, so the outer loop checks it as the next '#'.
                while (!reader.EndOfFile) {
                    char letter = reader.ReadLetter();

                    if (letter == 'A') {
                        // An A record is a location number and a modifier. Only locations the
                        // converter knows produce an Affect, and the rest are read and dropped.
                        AffectType app = RomConvertAffectWhat();
                        int mod = reader.ReadNumber();

                        if (app != AffectType.None)
                            index.Affects.Add(new Affect(0, null, app, mod, -1));
                    } else if (letter == 'F') {
                        // An F record must name A, I, R or V, or the import throws. Its two
                        // numbers and its flag field are then consumed and not stored.
                        char c = reader.ReadLetter();
                        switch (c) {
                            case 'A':
                            case 'I':
                            case 'R':
                            case 'V':
                                break;
                            default:
                                throw new Exception("Invalid object flag on item " + index.Id);
                        }
                        reader.ReadNumber();
                        reader.ReadNumber();
                        reader.ReadFlag();
                    } else if (letter == 'E') {
                        // Extra descriptions are two strings, read and dropped.
                        reader.ReadString();
                        reader.ReadString();
                    } else {
                        reader.UnRead();
                        break;
                    }
                }

                currentArea.Items.Add(index);
            }

            writer.AppendLine("\timported " + currentArea.Items.Count + " items.");
        }

        /// <summary>
        /// Letters A, B, C, F and G in the field map to exit flag values, and other letters are
        /// ignored. F and G both give 16, and 'AC' yields 2 and 4.
        /// </summary>
        private ExitFlags RomConvertExitFlags() {
            Dictionary<char, ulong> conversions = new Dictionary<char, ulong>();
            ExitFlags flags = new ExitFlags();
            ulong romFlags = reader.ReadFlag();

            conversions.Add('A', 2);
            conversions.Add('B', 1);
            conversions.Add('C', 4);
            conversions.Add('F', 16);
            conversions.Add('G', 16);

            foreach (var convert in conversions)
                if (Flag.Has(romFlags, RomReader.FlagConvert(convert.Key)))
                    flags.Add(convert.Value);

            return flags;
        }

        /// <summary>
        /// The flag bits are passed through unchanged.
        /// </summary>
        private WeaponFlags RomConvertWeaponFlags() {
            return new WeaponFlags(reader.ReadFlag());
        }

        /// <summary>
        /// Stand, Sit and Sleep are each set when Flag.Has matches their mask, and all three can be
        /// set together.
        /// </summary>
        private void RomConvertFurnitureFlags(FurnitureItem furnItem) {
            ulong romFlags = reader.ReadFlag();

            FurnitureFlags flags = new FurnitureFlags();
            if (Flag.Has(romFlags, 7))
                flags.Add(FurnitureFlags.Stand);
            if (Flag.Has(romFlags, 504))
                flags.Add(FurnitureFlags.Sit);
            if (Flag.Has(romFlags, 3584))
                flags.Add(FurnitureFlags.Sleep);

            furnItem.Flags = flags;

            // The type tests run in the order At, In, On and the first match wins. If none
            // matches, Type is left as the new FurnitureItem had it.
            if (Flag.Has(romFlags, 585))
                furnItem.Type = FurnitureType.At;
            else if (Flag.Has(romFlags, 2340))
                furnItem.Type = FurnitureType.In;
            else if (Flag.Has(romFlags, 1170))
                furnItem.Type = FurnitureType.On;
        }

        /// <summary>
        /// Letters C and E become portal flags 1 and 2, and other letters are ignored.
        /// </summary>
        private PortalFlags RomConvertPortalFlags() {
            Dictionary<char, ulong> conversions = new Dictionary<char, ulong>();
            PortalFlags flags = new PortalFlags();
            ulong romFlags = reader.ReadFlag();

            conversions.Add('C', 1);
            conversions.Add('E', 2);

            foreach (var convert in conversions)
                if (Flag.Has(romFlags, RomReader.FlagConvert(convert.Key)))
                    flags.Add(convert.Value);

            return flags;
        }

        /// <summary>
        /// A maps to 1, B to 8, C to 2 and D to 4, so 'AC' yields 1 and 2.
        /// </summary>
        private ContainerFlags RomConvertContainerFlags() {
            Dictionary<char, ulong> conversions = new Dictionary<char, ulong>();
            ContainerFlags flags = new ContainerFlags();
            ulong romFlags = reader.ReadFlag();

            conversions.Add('A', 1);
            conversions.Add('B', 8);
            conversions.Add('C', 2);
            conversions.Add('D', 4);

            foreach (var convert in conversions)
                if (Flag.Has(romFlags, RomReader.FlagConvert(convert.Key)))
                    flags.Add(convert.Value);

            return flags;
        }

        /// <summary>
        /// Reads the level and four spell words. Words FindSpell cannot resolve are skipped, so the
        /// item ends up with anywhere from zero to four spells.
        /// </summary>
        private BaseScrollPotionOrPill RomReadPotionScrollOrPill(BaseScrollPotionOrPill item) {
            item.Level = (byte)reader.ReadNumber();
            Spell spell = AbilityList.FindSpell(reader.ReadWord());
            if (spell != null)
                item.Spells.Add(spell);
            spell = AbilityList.FindSpell(reader.ReadWord());
            if (spell != null)
                item.Spells.Add(spell);
            spell = AbilityList.FindSpell(reader.ReadWord());
            if (spell != null)
                item.Spells.Add(spell);
            spell = AbilityList.FindSpell(reader.ReadWord());
            if (spell != null)
                item.Spells.Add(spell);
            return item;
        }

        /// <summary>
        /// Reads the level, total charges, current charges and one spell word, then reads and drops
        /// a fifth value. An unresolved spell word leaves Spell null.
        /// </summary>
        private BaseWandOrStaff RomReadWandOrStaff(BaseWandOrStaff item) {
            item.Level = (byte)reader.ReadNumber();
            item.TotalCharges = (short)reader.ReadNumber();
            item.Charges = (short)reader.ReadNumber();
            item.Spell = AbilityList.FindSpell(reader.ReadWord());
            reader.ReadNumber();
            return item;
        }

        /// <summary>
        /// Reads the extra flag field so that the wear flags that follow start at the right place.
        /// </summary>
        private ItemFlags RomConvertExtraFlags() {
            Dictionary<char, ulong> conversions = new Dictionary<char, ulong>();
            ItemFlags flags = new ItemFlags();
            ulong romFlags = reader.ReadFlag();

            foreach (var convert in conversions)
                if (Flag.Has(romFlags, RomReader.FlagConvert(convert.Key)))
                    flags.Add(convert.Value);

            return flags;
        }

        /// <summary>
        /// An item whose field lacks the bit for 'A' gets flag value 1, and the bit for 'P' adds
        /// flag value 2.
        /// </summary>
        private ItemFlags RomConvertWearFlags() {
            Dictionary<char, ulong> conversions = new Dictionary<char, ulong>();
            ulong romFlags = reader.ReadFlag();
            ItemFlags flags = new ItemFlags();

            conversions.Add('P', 2);

            if (!Flag.Has(romFlags, RomReader.FlagConvert('A')))
                flags.Add(1);

            foreach (var convert in conversions)
                if (Flag.Has(romFlags, RomReader.FlagConvert(convert.Key)))
                    flags.Add(convert.Value);

            return flags;
        }

        /// <summary>
        /// Apply locations 17, 13, 12 and 14 map to AC, Hit, Mana and Move. Every other location
        /// gives None, which the caller drops.
        /// </summary>
        private AffectType RomConvertAffectWhat() {
            switch (reader.ReadNumber()) {
                case 17:
                    return AffectType.AC;
                case 13:
                    return AffectType.Hit;
                case 12:
                    return AffectType.Mana;
                case 14:
                    return AffectType.Move;
                default:
                    return AffectType.None;
            }
        }

        /// <summary>
        /// ROM wear locations with no slot here (shield, about, wrists, float) give None, so the
        /// item is only carried.
        /// </summary>
        private static WearLocation RomConvertWearLocation(uint location) {
            // Pairs of slots collapse onto one location, such as 1 and 2 onto Finger, and 0, 16
            // and 17 all become Hold.
            switch (location) {
                case 0:
                case 16:
                case 17:
                    return WearLocation.Hold;
                case 1:
                case 2:
                    return WearLocation.Finger;
                case 3:
                case 4:
                    return WearLocation.Neck;
                case 5:
                    return WearLocation.Chest;
                case 6:
                    return WearLocation.Head;
                case 7:
                    return WearLocation.Legs;
                case 8:
                    return WearLocation.Feet;
                case 9:
                    return WearLocation.Hands;
                case 10:
                    return WearLocation.Arms;
                case 13:
                    return WearLocation.Waist;
                default:
                    return WearLocation.None;
            }
        }

        /// <summary>
        /// Records are '#vnum' and a long fixed sequence of fields, most of which are read only to
        /// keep the position, then optional 'F' records. '#0' ends the section.
        /// </summary>
        private void LoadRomMobiles() {
            if (currentArea == null)
                throw new Exception("LoadRomMobiles: area not seen yet.");

            while (!reader.EndOfFile) {
                if (reader.ReadLetter() != '#')
                    throw new Exception("LoadRomMobiles: # not found");

                uint vnum = (uint)reader.ReadNumber();
                if (vnum == 0)
                    break;

                if (Lists.CharIndexes.ContainsKey(vnum))
                    throw new Exception("Character " + vnum + " already exists.");

                CharIndex index = new CharIndex();
                index.Id = vnum;
                index.Name = reader.ReadString();
                index.ShortDescr = reader.ReadString();
                index.RoomDescr = reader.ReadString();
                index.Description = reader.ReadString();

                // An unknown race name falls back to a new HumanRace.
                index.Race = RaceList.FindName(reader.ReadString());
                if (index.Race == null)
                    index.Race = new HumanRace();

                index.Flags.Add(RomConvertActFlags());

                // A flag field and two numbers are skipped before the level.
                reader.ReadFlag();
                reader.ReadNumber();
                reader.ReadNumber();

                // The number after the level is read and dropped.
                index.Level = (byte)reader.ReadNumber();
                reader.ReadNumber();

                // Three dice groups follow, each read as number, letter, number, letter, number.
                // '2d8+10' gives 2, 'd', 8, '+', 10, because ReadNumber pushes back the 'd' and
                // '+' that stop it.
                reader.ReadNumber();
                reader.ReadLetter();
                reader.ReadNumber();
                reader.ReadLetter();
                reader.ReadNumber();

                reader.ReadNumber();
                reader.ReadLetter();
                reader.ReadNumber();
                reader.ReadLetter();
                reader.ReadNumber();

                reader.ReadNumber();
                reader.ReadLetter();
                reader.ReadNumber();
                reader.ReadLetter();
                reader.ReadNumber();

                // A word, four numbers and four flag fields follow, all discarded.
                reader.ReadWord();

                for (int i = 0; i < 4; i++)
                    reader.ReadNumber();

                reader.ReadFlag();
                reader.ReadFlag();
                reader.ReadFlag();
                reader.ReadFlag();

                // Position, sex and size words are matched against enum names with IsPrefixOf, and
                // the first match is taken. No match leaves the field as the new CharIndex had it.
                String pos = reader.ReadWord();
                foreach (string position in Enum.GetNames(typeof(Position))) {
                    if (!pos.IsPrefixOf(position))
                        continue;
                    index.Position = (Position)Enum.Parse(typeof(Position), position);
                    break;
                }

                // The word after the position is read and dropped.
                reader.ReadWord();

                String sexn = reader.ReadWord();
                foreach (String sex in Enum.GetNames(typeof(Sex))) {
                    if (!sexn.IsPrefixOf(sex))
                        continue;
                    index.Sex = (Sex)Enum.Parse(typeof(Sex), sex);
                    break;
                }

                // A number and two flag fields are skipped before the size word, and one word is
                // skipped after it.
                reader.ReadNumber();
                reader.ReadFlag();
                reader.ReadFlag();

                String sizen = reader.ReadWord();
                foreach (string size in Enum.GetNames(typeof(Size)))
                    if (sizen.IsPrefixOf(size)) {
                        index.Size = (Size)Enum.Parse(typeof(Size), size);
                        break;
                    }

                reader.ReadWord();

                // 'F' records are a keyword and a flag field. Only the listed keywords are
                // accepted, any other keyword throws, and their flags are discarded. A letter
                // other than 'F' is pushed back and ends the mobile.
                while (!reader.EndOfFile) {
                    char letter = reader.ReadLetter();
                    if (letter != 'F') {
                        reader.UnRead();
                        break;
                    }
                    string keyword = reader.ReadWord();
                    reader.ReadFlag();
                    switch (keyword.ToLower()) {
                        case "aff":
                        case "par":
                        case "act":
                        case "off":
                        case "for":
                        case "imm":
                        case "res":
                        case "vul":
                            break;
                        default:
                            throw new Exception("LoadRomMobiles: flag " + keyword + " not found");
                    }
                }
                // Mobiles stay on the area until Process registers them, and shops read later in
                // the file look up their keepers here.
                currentArea.Characters.Add(index);
            }

            writer.AppendLine("\timported " + currentArea.Characters.Count + " characters.");
        }

        /// <summary>
        /// Letters B, F, G and H become act flags 1, 2, 4 and 8.
        /// </summary>
        private ActFlags RomConvertActFlags() {
            ulong flags = reader.ReadFlag();
            Dictionary<char, ulong> conversions = new Dictionary<char, ulong>();
            ActFlags cflags = new ActFlags();

            conversions.Add('B', 1U);
            conversions.Add('F', 2U);
            conversions.Add('G', 4U);
            conversions.Add('H', 8U);

            foreach (var convert in conversions)
                if (Flag.Has(flags, RomReader.FlagConvert(convert.Key)))
                    cflags.Add(convert.Value);

            return cflags;
        }

        /// <summary>
        /// Each line is a letter and its numbers, '*' lines are comments and 'S' ends the section.
        /// Only M, O, P, E and G produce resets, while D and R are parsed and dropped.
        /// </summary>
        private void LoadRomResets() {
            if (currentArea == null)
                throw new Exception("LoadRomResets: area not seen yet");

            // The mob read by the most recent successful M line. E and G resets attach their items
            // to it, so line order matters.
            CharIndex lastMob = null;

            while (!reader.EndOfFile) {
                char letter = reader.ReadLetter();
                if (letter == 'S')
                    break;

                if (letter == '*') {
                    reader.ReadLine();
                    continue;
                }

                // The layout is: a discarded number, the source vnum, a discarded number, then a
                // destination unless the letter is G or R, then a maximum only for P and M, and
                // the rest of the line is skipped. 'M 0 3001 1 3005 2' gives src 3001, dest 3005
                // and max 2.
                reader.ReadNumber();
                uint src = (uint)reader.ReadNumber();
                reader.ReadNumber();
                uint dest = (letter == 'G' || letter == 'R') ? 0 : (uint)reader.ReadNumber();
                uint max = (letter == 'P' || letter == 'M') ? (uint)reader.ReadNumber() : 0;
                reader.ReadLine();

                Reset r = null;
                switch (letter) {
                    case 'M':
                        try {
                            // GetRoom runs before GetCharIndex, and lastMob changes only when both
                            // lookups succeed. A failed lookup is reported and the line skipped.
                            r = new CharReset(GetRoom(dest), lastMob = GetCharIndex(src), (byte)max);
                        } catch (Exception e) {
                            writer.AppendLine(e.Message);
                            continue;
                        }
                        break;
                    case 'O':
                        try {
                            // An 'O' reset carries no maximum: it keeps one object in the room.
                            r = new ItemReset(GetRoom(dest), GetItemIndex(src), 1);
                        } catch (Exception e) {
                            writer.AppendLine(e.Message);
                            continue;
                        }
                        break;
                    case 'P':
                        try {
                            // For P, src is the contained item and dest is the container.
                            r = new ContainerReset(GetItemIndex(dest), GetItemIndex(src));
                        } catch (Exception e) {
                            writer.AppendLine(e.Message);
                            continue;
                        }
                        break;
                    case 'E':
                    case 'G':
                        if (lastMob == null) {
                            writer.AppendLine("No previous mob for Equip/Give reset, item " + src);
                            continue;
                        }
                        try {
                            // An 'E' reset's last field, read into dest, is the ROM wear location;
                            // a 'G' item is only carried.
                            r = new EquipReset(lastMob, GetItemIndex(src),
                                letter == 'E' ? RomConvertWearLocation(dest) : WearLocation.None);
                        } catch (Exception e) {
                            writer.AppendLine(e.Message);
                            continue;
                        }
                        break;
                    case 'D':
                    case 'R':
                        break;
                    default:
                        // An unknown letter throws, and Process's catch ends the import of this
                        // file.
                        throw new Exception("Unknown reset type " + letter);
                }
                // r is still null here only for D and R lines.
                if (r != null)
                    currentArea.Resets.Add(r);
            }

            writer.AppendLine("\timported " + currentArea.Resets.Count + " resets.");
        }

        /// <summary>
        /// Looks in the area being built first and then in the global list, so resets can name
        /// items from areas imported earlier. Otherwise it throws, and the reset loop reports the
        /// message.
        /// </summary>
        private ItemIndex GetItemIndex(uint id) {
            if (currentArea.Items.ContainsKey(id))
                return currentArea.Items[id];
            else if (Lists.ItemIndexes.ContainsKey(id))
                return Lists.ItemIndexes[id];
            else
                throw new Exception("Item " + id + " not found.");
        }

        /// <summary>
        /// Same lookup order as for items: this area's rooms first, then global rooms, else it
        /// throws.
        /// </summary>
        private Room GetRoom(uint id) {
            if (currentArea.Rooms.ContainsKey(id))
                return currentArea.Rooms[id];
            else if (Lists.Rooms.ContainsKey(id))
                return Lists.Rooms[id];
            else
                throw new Exception("Room " + id + " not found.");
        }

        /// <summary>
        /// Same lookup order: this area's mobiles first, then global ones, else it throws.
        /// </summary>
        private CharIndex GetCharIndex(uint id) {
            if (currentArea.Characters.ContainsKey(id))
                return currentArea.Characters[id];
            else if (Lists.CharIndexes.ContainsKey(id))
                return Lists.CharIndexes[id];
            else
                throw new Exception("Character " + id + " not found.");
        }

        /// <summary>
        /// An empty argument or a path that does not exist ends with a message. A path ending in
        /// '.lst' is read as a list of words up to '$', each a file name relative to the list's
        /// folder, and anything else is imported as one ROM area file.
        /// </summary>
        public override void Process(Player player, String argument) {
            if (string.IsNullOrEmpty(argument)) {
                player.WriteLine("Import what area file?");
                return;
            }
            if (!File.Exists(argument)) {
                player.WriteLine("{0} does not exist.", argument);
                return;
            }

            if (argument.EndsWith(".lst")) {
                FileInfo fileInfo = new FileInfo(argument);

                RomReader r = new RomReader(argument);
                string n = r.ReadWord();
                int counter = 0;

                while (n != "$") {
                    try {
                        // Each listed file is imported by a recursive call. A failure is reported
                        // and left out of the count, and the list goes on.
                        Process(player, fileInfo.DirectoryName + Path.DirectorySeparatorChar + n);
                        counter++;
                    } catch (Exception e) {
                        player.WriteLine("Unable to load {0}", n);
                        player.WriteLine(e.Message);
                    }
                    n = r.ReadWord();
                }

                player.WriteLine("Imported {0} area files.", counter);
            } else {
                // Each file starts afresh, so a file with no AREADATA (helps, socials) attaches no
                // area again and the report is this file's only.
                reader = new RomReader(argument);
                currentArea = null;
                writer.Length = 0;
                // Sections run in file order, and the reader must be at a '#' before each section
                // name.
                while (!reader.EndOfFile) {
                    if (reader.ReadLetter() != '#') {
                        // A missing '#' stops the import before anything is attached or
                        // registered.
                        Log.Bug("Error in rom area file {0}", argument);
                        player.WriteLine("Error in ROM area file {0}", argument);
                        return;
                    }

                    string section = reader.ReadWord();
                    try {
                        switch (section.ToLower()) {
                            case "areadata":
                                LoadRomArea(new FileInfo(argument));
                                break;
                            case "mobiles":
                                LoadRomMobiles();
                                break;
                            case "objects":
                                LoadRomObjects();
                                break;
                            case "rooms":
                                LoadRomRooms();
                                break;
                            case "resets":
                                LoadRomResets();
                                break;
                            case "helps":
                                LoadRomHelps();
                                break;
                            case "shops":
                                LoadRomShops();
                                break;
                            case "socials":
                                LoadRomSocials();
                                break;
                            case "specials":
                                LoadRomSpecials();
                                break;
                            // '$' marks the end of the sections.
                            case "$":
                                break;
                            default:
                                // An unknown section stops the import without attaching anything.
                                Log.Bug("Bad section name in ROM area {0}", argument);
                                player.WriteLine("Bad secontion name in ROM area {0}", argument);
                                return;
                        }
                    } catch {
                        // The player is told which area failed, if one was seen, and the exception
                        // is rethrown. A list import catches it per file, and nothing from this
                        // file is attached.
                        player.WriteLine("Unable to import area {0}",
                            currentArea != null ? currentArea.ToString() : "");
                        throw;
                    }
                }

                // Only here does the area join the game: it is attached, its rooms, items and
                // characters are added to the global lists, and then it is updated. Because the
                // loaders check those lists for duplicates, this step makes a second import of the
                // same vnums fail.
                if (currentArea != null) {
                    currentArea.Attach();
                    foreach (var room in currentArea.Rooms.Values)
                        Lists.Rooms.Add(room);
                    foreach (var item in currentArea.Items.Values)
                        Lists.ItemIndexes.Add(item);
                    foreach (var character in currentArea.Characters.Values)
                        Lists.CharIndexes.Add(character);

                    currentArea.Update(true);
                }

                // The whole report for this file is paged to the player.
                player.SendPage(this.writer);
            }
        }

        /// <summary>
        /// Cursor reader over the whole file text held in memory. Read advances pos by one and
        /// UnRead steps back one, which the parsers use to push back the character that ended a
        /// token.
        /// </summary>
        private class RomReader {
            private readonly string file;
            private int pos;

            public RomReader(string path) {
                file = File.ReadAllText(path);
                pos = 0;
            }

            public bool EndOfFile {
                get { return pos >= file.Length - 1; }
            }

            /// <summary>
            /// Turns a flag letter into its bit, doubling per letter: 'A' is 1, 'B' 2 and 'E' 16.
            /// 'a' starts at 1 &lt;&lt; 26, so 'b' is 1 &lt;&lt; 27, and any other character gives
            /// 0.
            /// </summary>
            public static ulong FlagConvert(char letter) {
                ulong bitsum = 0;
                if ('A' <= letter && letter <= 'Z') {
                    bitsum = 1;
                    for (char ch = letter; ch > 'A'; ch--)
                        bitsum *= 2;
                } else if ('a' <= letter && letter <= 'z') {
                    bitsum = 1U << 26;
                    for (char ch = letter; ch > 'a'; ch--)
                        bitsum *= 2;
                }
                return bitsum;
            }

            /// <summary>
            /// Reading past the end of the text throws IndexOutOfRangeException.
            /// </summary>
            public char Read() {
                return file[pos++];
            }

            public void UnRead() {
                if (pos > 0)
                    pos--;
            }

            /// <summary>
            /// Skips whitespace and returns, consumed, the first character that is not whitespace.
            /// </summary>
            public char ReadLetter() {
                char letter;
                do {
                    letter = this.Read();
                } while (Char.IsWhiteSpace(letter));
                return letter;
            }

            /// <summary>
            /// A word starting with a single or double quote runs to the matching quote, which is
            /// consumed: 'magic missile' gives magic missile. Otherwise it runs to the next
            /// whitespace, which is pushed back.
            /// </summary>
            public String ReadWord() {
                char c = ReadLetter();
                StringBuilder s = new StringBuilder();

                if (c == '\'' || c == '"') {
                    char end = c;

                    while (!EndOfFile) {
                        c = Read();
                        if (c == end)
                            break;
                        s.Append(c);
                    }
                } else {
                    s.Append(c);
                    c = ' ';

                    while (!EndOfFile) {
                        char d = Read();
                        // c is always the space here, so this tests whether d is whitespace.
                        if (c == ' ' ? Char.IsWhiteSpace(d) : d == c) {
                            if (c == ' ')
                                UnRead();
                            break;
                        }
                        s.Append(d);
                    }
                }
                return s.ToString();
            }

            /// <summary>
            /// Skips leading whitespace, then reads up to the '~' terminator, which is consumed and
            /// not returned. A newline becomes Environment.NewLine and a carriage return is
            /// dropped, so 'Hello~' gives Hello and '~' alone gives an empty string.
            /// </summary>
            public String ReadString() {
                char letter = this.ReadLetter();
                StringBuilder s = new StringBuilder();
                for (; !EndOfFile && letter != '~'; letter = Read()) {
                    switch (letter) {
                        case '\n':
                            s.Append(Environment.NewLine);
                            break;
                        case '\r':
                            break;
                        default:
                            s.Append(letter);
                            break;
                    }
                }
                return s.ToString();
            }

            /// <summary>
            /// Takes an optional sign and then needs at least one digit, or it logs and throws. A
            /// '|' after the digits adds the next number, so '2|4' gives 6 and '-5|10' gives 5, and
            /// a stopping character other than a space or '|' is pushed back.
            /// </summary>
            public int ReadNumber() {
                int number = 0;
                bool negativity = false;
                char c = ReadLetter();
                if (c == '+') {
                    c = Read();
                } else if (c == '-') {
                    c = Read();
                    negativity = true;
                }
                if (!Char.IsDigit(c)) {
                    Log.Bug("ReadNumber: bad format.");
                    throw new Exception("bad number format");
                }
                do {
                    number = number * 10 + c - '0';
                    c = Read();
                } while (Char.IsDigit(c));

                if (negativity)
                    number = 0 - number;

                if (c == '|')
                    number += ReadNumber();
                else if (c != ' ')
                    UnRead();

                return number;
            }

            /// <summary>
            /// Reads from the current position to the end of the line, then swallows every
            /// following carriage return and newline, blank lines included, and pushes back the
            /// first character of the next line. After ReadWord on a name line, it returns the rest
            /// of that line.
            /// </summary>
            public String ReadLine() {
                char ch = Read();
                StringBuilder s = new StringBuilder();
                while (!EndOfFile && ch != '\n' && ch != '\r') {
                    s.Append(ch);
                    ch = Read();
                }
                while (!EndOfFile && (ch == '\n' || ch == '\r'))
                    ch = Read();
                UnRead();
                return s.ToString();
            }

            /// <summary>
            /// Sums letters as bits, then reads any digits as a decimal number, and a '|' adds the
            /// next flag field. 'ABD' gives 1 + 2 + 8 = 11, and 'C|8' gives 4 + 8 = 12.
            /// </summary>
            public ulong ReadFlag() {
                ulong number = 0;
                char c = ReadLetter();

                if (Char.IsLetter(c)) {
                    while (('A' <= c && c <= 'Z') || ('a' <= c && c <= 'z')) {
                        number += FlagConvert(c);
                        c = Read();
                    }
                }
                while (Char.IsDigit(c)) {
                    number = 10 * number + c - '0';
                    c = Read();
                }

                if (c == '|')
                    number += ReadFlag();
                else if (c != ' ')
                    UnRead();

                return number;
            }
        }
    }
}
