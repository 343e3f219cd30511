// Asset Loader: loads an image and a sound from the platform, then creates objects from them.
const base = "__PLATFORM__/api/mixes/files/assets/";
const loaded = [];
let tile, beep;

function setup(args) {
    Asset.load(base + "tile.png", "tile", (url, name) => loaded.push(name));
    Asset.load(base + "beep.wav", "beep", (url, name) => loaded.push(name));
    debug(`Loading: ${Asset.loadingCount} left, ${Asset.loadedCount} done`);
}

function start(args) {
    tile = Asset.create("tile", "Tile").setPosition(0, 1, 5);
    beep = Asset.create("beep", "Beep");
    debug(`Assets ready: ${loaded.join(", ")}`);
}

function update(args) {
    tile.rotate(0, 0, 30 * args.deltaTime);
}
