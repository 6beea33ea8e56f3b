#!/usr/bin/env python3
"""Writes the game's blank placeholder content into src/Content and src/Waves: flat-colour PNGs,
the SpriteFont descriptions, the XACT audio files, silent songs and Content.mgcb. No art or sound
is drawn or copied. Needs oggenc (Debian's vorbis-tools) for the songs."""
import os, random, re, struct, subprocess, zlib, glob

ROOT = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "src")
CONTENT = os.path.join(ROOT, "Content")

def png(path, w, h, rgba):
    row = b"\0" + bytes(rgba) * w
    raw = zlib.compress(row * h, 9)
    chunk = lambda t, d: struct.pack(">I", len(d)) + t + d + struct.pack(">I", zlib.crc32(t + d))
    os.makedirs(os.path.dirname(path), exist_ok=True)
    with open(path, "wb") as f:
        f.write(b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", w, h, 8, 6, 0, 0, 0))
                + chunk(b"IDAT", raw) + chunk(b"IEND", b""))

def names(kind):
    found = set()
    for f in glob.glob(os.path.join(ROOT, "*.cs")):
        s = open(f, encoding="utf-8-sig").read()
        found.update(m.replace("\\\\", "\\") for m in re.findall(r'Load<%s>\(@?"([^"]+)"\)' % kind, s))
        if kind == "Texture2D":
            found.update(m.replace("\\\\", "\\") for m in re.findall(r'AddTexture\("([^"]+)"', s))
    return sorted(n.replace("\\", "/") for n in found)

FULL = set("UI/" + n for n in "Title Join Help1 Help2 Help3 Help4 Credits1 Credits2 Awardments Options HighScores "
           "Pause Intro1 Intro2 Intro3 Intro4 Loading1 Loading2 Loading3 Loading4 GameOver GameMode EndMessage "
           "TrialEndMessage ExitConfirmation QuitConfirmation Restart NoHighScores ElnoRiaBackground OtherGames1 "
           "OtherGames2 OtherGames3 OtherGames4 OtherGames5".split()) | {
           "Background/StarBackground", "Background/StarCover", "Debug/SafeZone"}
# Full-screen art that a frame is drawn on first covers the last frame, so it is opaque black.
COVERS = {"Background/StarBackground", "UI/Loading1", "UI/Loading2", "UI/Loading3", "UI/Loading4"}
PRIMITIVES = {"Debug/Red": (255, 0, 0), "Debug/DarkRed": (139, 0, 0), "Debug/Black": (0, 0, 0),
              "Debug/White": (255, 255, 255), "UI/Red": (255, 0, 0), "UI/Black": (0, 0, 0)}
# (pattern, width, height, colour): the first pattern that matches a name gives its size and colour.
GROUPS = [(r"Units/Ship\dNormal", 64, 64, (80, 160, 255)), (r"Units/Ship\dInvinsible", 64, 64, (255, 255, 120)),
          (r"Units/ShipInactive", 64, 64, (90, 90, 110)), (r"Units/Shield", 112, 104, (0, 200, 200)),
          (r"Units/Laser", 11, 32, (255, 60, 60)), (r"Units/PowerShot", 40, 40, (255, 0, 255)),
          (r"Units/Coin1", 32, 32, (230, 40, 40)), (r"Units/Coin2", 32, 32, (240, 200, 0)),
          (r"Items/Coin3", 32, 32, (0, 220, 0)), (r"Items/ItemBackground", 32, 32, (60, 60, 140)),
          (r"Items/", 32, 32, (255, 140, 0)), (r"Particles/", 4, 4, (200, 200, 200)),
          (r"Background/Star", 2, 2, (255, 255, 255)), (r"Blocks/", 555, 160, (150, 80, 200)),
          (r"UI/(DestroyAllBombsIcon|LivesIcon)", 20, 20, (255, 120, 0)), (r"SpriteSheets/All", 2048, 1024, (120, 120, 120)),
          (r"UI/(Left|Right)Border", 128, 720, (40, 40, 60)), (r"UI/MenuHighlightLong", 560, 46, (50, 50, 90)),
          (r"UI/MenuHighlight", 380, 46, (50, 50, 90)), (r"UI/SpeedBorder", 160, 88, (60, 60, 60)),
          (r"UI/ScoreBorder", 192, 88, (60, 60, 60)), (r"UI/SpeedMeter", 8, 12, (0, 255, 0)),
          (r"UI/Wave", 1280, 152, (30, 30, 30)), (r"UI/AwardmentBackground", 1280, 80, (30, 30, 70)),
          (r"UI/AwardmentIconSmall", 32, 32, (200, 200, 0)), (r"UI/AwardmentIcon", 64, 64, (200, 200, 0)),
          (r"UI/(BuyNow|MoreGames)", 300, 60, (0, 120, 0)), (r"UI/Max", 64, 32, (255, 0, 0)),
          (r"UI/", 32, 32, (160, 160, 160))]
FONTS = {"ArcadeFontTexture": 14, "ArcadeFontTextureBig": 26, "ArcadeFontTextureScores": 16,
         "ArcadeFontTextureSpeed": 26, "AwardmentFont": 16, "Debug": 12, "FontHuge": 48}
CUES = sorted(set(re.findall(r'PlayCue\("(\w+)"\)', "".join(open(f).read() for f in glob.glob(os.path.join(ROOT, "*.cs"))))))
SONGS = ["HypershipMenu", "Hypership1", "Hypership2", "Hypership3"]

def xgs():
    cats = [b"Global", b"Default", b"Music"]
    head = 77
    names_off = head + 10 * len(cats)
    h = b"XGSF" + struct.pack("<HHHIIB", 0, 42, 0, 0, 0, 3) + struct.pack("<7H", len(cats), 0, 0, 0, 0, 0, 0)
    h += struct.pack("<11I", head, 0, 0, 0, 0, 0, names_off, 0, 0, 0, 0)
    body = b"".join(struct.pack("<BHHBHBB", 0xFF, 0, 0, 0, 0, 0xB4, 2) for _ in cats)
    return h + body + b"".join(c + b"\0" for c in cats)

def xwb():
    data = b"\0" * 2205 * 2                      # 0.05 s of 16-bit mono silence at 22050 Hz
    fmt = 0 | (1 << 2) | (22050 << 5) | (2 << 23) | (1 << 31)
    bank, meta, play = 4 + 4 + 4 + 5 * 8, 0, 0
    meta = bank + 4 + 4 + 64 + 12
    play = meta + 24
    h = b"WBND" + struct.pack("<iI", 46, 44) + struct.pack("<10I", bank, 96, meta, 24, 0, 0, 0, 0, play, len(data))
    b = struct.pack("<ii", 0, 1) + b"Wave Bank".ljust(64, b"\0") + struct.pack("<iii", 24, 64, 4)
    m = struct.pack("<iIiiii", 0, fmt, 0, len(data), 0, 0)
    return h + b + m + data

def xsb():
    names_blob = b"".join(c.encode() + b"\0" for c in CUES)
    head = 4 + 2 + 2 + 2 + 8 + 1 + 2 * 4 + 1 + 2 * 3 + 4 * 10
    simple = head
    sounds = simple + 5 * len(CUES)
    wb_names = sounds + 12 * len(CUES)
    cue_names = wb_names + 64
    h = b"SDBK" + struct.pack("<HHHIIB", 0, 43, 0, 0, 0, 1)
    h += struct.pack("<HHHHBHHH", len(CUES), 0, 0, len(CUES), 1, len(CUES), len(names_blob), 0)
    h += struct.pack("<10I", simple, 0, cue_names, 0, 0, 0, wb_names, 0, 0, sounds)
    cues = b"".join(struct.pack("<BI", 0, sounds + 12 * i) for i in range(len(CUES)))
    snd = b"".join(struct.pack("<BHBhBHHB", 0, 1, 0xB4, 0, 0, 0, 0, 0) for _ in CUES)
    return h + cues + snd + b"Wave Bank".ljust(64, b"\0") + names_blob

def xnb_string(s):
    b = s.encode()
    return bytes([len(b)]) + b

def song(name):
    folder = os.path.join(CONTENT, "Audio")
    wav = os.path.join(folder, name + ".wav")
    with open(wav, "wb") as f:
        data = b"\0" * 22050 * 2
        f.write(b"RIFF" + struct.pack("<I", 36 + len(data)) + b"WAVEfmt " + struct.pack("<IHHIIHH", 16, 1, 1, 22050, 44100, 2, 16)
                + b"data" + struct.pack("<I", len(data)) + data)
    subprocess.run(["oggenc", "-Q", "-o", os.path.join(folder, name + ".ogg"), wav], check=True)
    os.remove(wav)
    body = (b"\x02" + xnb_string("Microsoft.Xna.Framework.Content.SongReader") + struct.pack("<i", 0)
            + xnb_string("Microsoft.Xna.Framework.Content.Int32Reader") + struct.pack("<i", 0) + b"\x00"
            + b"\x01" + xnb_string(name + ".ogg") + b"\x02" + struct.pack("<i", 1000))
    with open(os.path.join(folder, name + ".xnb"), "wb") as f:
        f.write(b"XNBd\x05\x00" + struct.pack("<I", 10 + len(body)) + body)

LEVEL_SIZES = [33000, 35000, 33000, 33500, 34500, 28500, 33500, 33500, 34500, 35000, 10000]
SIZES = {7: 256, 8: 256, 9: 512, 10: 512, 11: 128, 27: 128}     # block widths (Block.cs); others 64
HEIGHTS = {**SIZES, 12: 320}

def wave(number, level_size):
    """Blocks in rows from y -800 up to the wave's end, items between the rows: every block type
    1-36 and item type 1-10 in each full wave, space mines, big asteroids, green coins and space
    bees more than once; lines in the order Blocks.SortBlocks gives (y descending)."""
    rnd = random.Random(number)
    types = list(range(1, 37)) + [13, 13, 13, 9, 10, 35, 35]
    items = [1] * 12 + [2, 2, 8, 8, 8, 3, 4, 5, 6, 7, 9, 10]
    if number == 10:
        types, items = rnd.sample(types, 12), rnd.sample(items, 8)
    rnd.shuffle(types)
    rnd.shuffle(items)
    step = (level_size - 1400) // len(types)
    blocks, y = [], -800
    for t in types:
        y -= step
        speed = rnd.choice([0, 0, 100, -100]) if t in (1, 2, 3, 4) else (40 if t == 35 else 0)
        blocks.append((t, rnd.randrange(128, 1152 - SIZES.get(t, 64) + 1, 16), y - HEIGHTS.get(t, 64) + 64, speed))
    item_step = (level_size - 1400) // len(items)
    placed = [(t, rnd.randrange(128, 1152 - 32 + 1, 16), -800 - item_step * i - item_step // 2) for i, t in enumerate(items)]
    text = "- Blocks (type,x,y)\n" + "".join("%d, %d, %d, %d\n" % b for b in sorted(blocks, key=lambda b: -b[2]))
    text += "*END*\n\n- Items (type,x,y)\n" + "".join("%d, %d, %d\n" % i for i in sorted(placed, key=lambda i: -i[2]))
    with open(os.path.join(ROOT, "Waves", "Wave%d.txt" % number), "w") as f:
        f.write(text + "*END*\n\n")

def main():
    os.makedirs(os.path.join(ROOT, "Waves"), exist_ok=True)
    for number, level_size in enumerate(LEVEL_SIZES):
        wave(number, level_size)
    mgcb = ["/outputDir:bin/$(Platform)", "/intermediateDir:obj/$(Platform)", "/platform:DesktopGL", "/config:",
            "/profile:Reach", "/compress:False", ""]
    for name in names("Texture2D"):
        if name in FULL:
            size, rgba = (1280, 720), (0, 0, 0, 255 if name in COVERS else 0)
        elif name in PRIMITIVES:
            size, rgba = (1, 1), PRIMITIVES[name] + (255,)
        else:
            w, h, rgb = next((w, h, c) for p, w, h, c in GROUPS if re.match(p, name))
            size, rgba = (w, h), rgb + (255,)
        png(os.path.join(CONTENT, name + ".png"), size[0], size[1], rgba)
        mgcb += ["#begin %s.png" % name, "/importer:TextureImporter", "/processor:TextureProcessor",
                 "/processorParam:ColorKeyEnabled=False", "/processorParam:PremultiplyAlpha=True", "/build:%s.png" % name, ""]
    for font, size in FONTS.items():
        with open(os.path.join(CONTENT, "Fonts", font + ".spritefont"), "w") as f:
            f.write('<?xml version="1.0" encoding="utf-8"?>\n<XnaContent xmlns:Graphics="Microsoft.Xna.Framework.Content.Pipeline.Graphics">\n'
                    '  <Asset Type="Graphics:FontDescription">\n    <FontName>DejaVu Sans</FontName>\n    <Size>%d</Size>\n'
                    '    <Spacing>0</Spacing>\n    <UseKerning>true</UseKerning>\n    <Style>Regular</Style>\n'
                    '    <CharacterRegions>\n      <CharacterRegion>\n        <Start>&#32;</Start>\n        <End>&#126;</End>\n'
                    '      </CharacterRegion>\n    </CharacterRegions>\n  </Asset>\n</XnaContent>\n' % size)
        mgcb += ["#begin Fonts/%s.spritefont" % font, "/importer:FontDescriptionImporter",
                 "/processor:FontDescriptionProcessor", "/build:Fonts/%s.spritefont" % font, ""]
    os.makedirs(os.path.join(CONTENT, "Audio"), exist_ok=True)
    for name, data in (("HyperShipSounds.xgs", xgs()), ("WaveBank.xwb", xwb()), ("SoundBank.xsb", xsb())):
        with open(os.path.join(CONTENT, "Audio", name), "wb") as f:
            f.write(data)
        mgcb += ["#begin Audio/" + name, "/copy:Audio/" + name, ""]
    for name in SONGS:
        song(name)
        mgcb += ["#begin Audio/%s.xnb" % name, "/copy:Audio/%s.xnb" % name, "", "#begin Audio/%s.ogg" % name, "/copy:Audio/%s.ogg" % name, ""]
    with open(os.path.join(CONTENT, "Content.mgcb"), "w") as f:
        f.write("\n".join(mgcb))

if __name__ == "__main__":
    main()
