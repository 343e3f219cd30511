// Shapes: builds a few primitives, spins and bobs them every frame, and reacts to clicks.
let cube, ball, pillar, group;
let clicks = 0;

function setup(args) {
    Primitive.Floor({ size: 2, height: 0 });
    group = FenvotecObject.empty().setName("Group").setPosition(0, 0, 5);
    cube = Primitive.cube().setName("Cube").setParent(group).setLocalPosition(-1.5, 0, 0).setColor(1, 0, 0);
    ball = Primitive.sphere().setName("Ball").setParent(group).setLocalPosition(0, 0, 0).setColor(0, 1, 0);
    pillar = Primitive.cylinder().setName("Pillar").setParent(group).setLocalPosition(1.5, 0, 0).setColor(Color.blue);
    pillar.setScale(0.5, 1, 0.5);
}

function start(args) {
    cube.onClick(() => {
        clicks++;
        cube.changeScale(1.2, 1.2, 1.2);
        debug(`Cube clicked ${clicks} time(s)`);
    });
    ball.onClick(() => ball.setColor(Color.fromRGB(Math.random(), 1, Math.random())));
    pillar.onClick(() => {
        const twin = FenvotecObject.copy(pillar).setName("Pillar copy");
        twin.move(0, 2, 0);
        debug("Copied the pillar to " + twin.position.y);
    });
}

function update(args) {
    cube.rotate(0, 90 * args.deltaTime, 0);
    ball.setLocalPosition(0, Math.sin(args.time * 2) * 0.5, 0);
}
