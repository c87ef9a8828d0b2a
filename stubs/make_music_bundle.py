#!/usr/bin/env python3
# Stand-in for the game's asset-bundle build: writes MusicBundle.assetbundle in the engine
# stand-in's format (an uncompressed zip of silent .wav clips and blank .png splash images).
# Usage: python3 make_music_bundle.py OUTPUT_DIR
import os, struct, sys, zipfile, zlib

CLIPS = ["Level_Select_Music", "PixoLogo"] + ["zorro_music_%s_loop" % n for n in ("01", "04", "05", "08", "11", "12", "13", "16")]
SPLASHES = ["Splash_01", "Splash_02", "Splash_03"]
RATE, SECONDS = 22050, 5


def wav(seconds):
	data = bytes(RATE * 2 * seconds)
	return (b"RIFF" + struct.pack("<I", 36 + len(data)) + b"WAVEfmt " +
		struct.pack("<IHHIIHH", 16, 1, 1, RATE, RATE * 2, 2, 16) + b"data" + struct.pack("<I", len(data)) + data)


def png(width, height):
	def chunk(kind, body):
		return struct.pack(">I", len(body)) + kind + body + struct.pack(">I", zlib.crc32(kind + body))
	rows = b"".join(b"\0" + bytes(width * 3) for _ in range(height))
	return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", width, height, 8, 2, 0, 0, 0)) +
		chunk(b"IDAT", zlib.compress(rows)) + chunk(b"IEND", b""))


def main():
	out = sys.argv[1]
	os.makedirs(out, exist_ok=True)
	path = os.path.join(out, "MusicBundle.assetbundle")
	with zipfile.ZipFile(path, "w", zipfile.ZIP_STORED) as z:
		for name in CLIPS:
			z.writestr(name + ".wav", wav(SECONDS))
		for name in SPLASHES:
			z.writestr(name + ".png", png(480, 320))
	print(path, os.path.getsize(path))


if __name__ == "__main__":
	main()
